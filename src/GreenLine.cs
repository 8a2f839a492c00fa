/*
 * Turns a drawn line green and makes it rise: Dot-tagged children of the root are recoloured on
 * enable and on every DrawingScript.Calculate.
 */
using UnityEngine;

public class GreenLine : MonoBehaviour {

	private void OnEnable ()
	{
		DrawingScript.Calculate += Recalculate;
		Recalculate();

	}
	
	private void OnDisable ()
	{
		DrawingScript.Calculate -= Recalculate;
	}
	
	/// <summary>
	/// Changes colour of the line to green.
	/// </summary>
	private void Recalculate()
	{
		Transform[] dots = transform.root.GetComponentsInChildren<Transform>();
		
		foreach (Transform dot in dots)
		{			
			if (dot.tag == "Dot")
			{
				dot.GetComponent<SpriteRenderer>().color = new Color32(3,113,10,255);
			}
		}
		
	}
	
	/// <summary>
	/// Pushes the line upwards, capping its vertical speed.
	/// </summary>
	private void FixedUpdate ()
	{
		if (transform.root.GetComponent<Rigidbody2D>() != null)
		{
			if (Mathf.Abs (transform.root.GetComponent<Rigidbody2D>().velocity.y) < 2f)
			{
				// Force is mass times 50, giving 50 units/s² upward for any mass; a vertical speed
				// of 2 or more, rising or falling, is replaced by an upward 2.
				transform.root.GetComponent<Rigidbody2D>().AddForce (new Vector2(0f, transform.root.GetComponent<Rigidbody2D>().mass * 50f));
			}
			else
			{
				transform.root.GetComponent<Rigidbody2D>().velocity = new Vector2 (transform.root.GetComponent<Rigidbody2D>().velocity.x, 2f);
			}
			
		}

	}

}
