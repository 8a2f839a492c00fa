using UnityEngine;

public class RedLine : MonoBehaviour {

	private void OnEnable ()
	{
		DrawingScript.Calculate += Recalculate;
		// Applies as soon as the component is added.
		Recalculate();
	}
	
	private void OnDisable ()
	{
		DrawingScript.Calculate -= Recalculate;
	}
	
	/// <summary>
	/// Changes colour of the line to red.
	/// Then makes the lines into sparx,
	/// so that they can harm the player
	/// </summary>
	private void Recalculate()
	{
		Transform[] dots = transform.root.GetComponentsInChildren<Transform>();
		
		foreach (Transform dot in dots)
		{

			// Only dots with a CircleCollider2D and no Damage yet are converted. The root, other
			// children and dots converted by an earlier Calculate are skipped.
			if (dot.GetComponent<CircleCollider2D>() != null && dot.GetComponent<Damage>() == null)
			{
				// The added trigger sits alongside the dot's existing collider, so the line stays
				// solid.
				CircleCollider2D spark = dot.gameObject.AddComponent<CircleCollider2D>();
				spark.isTrigger = true;
				// Add a script to the object that deals damage to the player when they collide
				dot.gameObject.AddComponent<Damage>();
				dot.GetComponent<SpriteRenderer>().color = new Color32(137,17,5,255);
			}
		}	
	}

}
