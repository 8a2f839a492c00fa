using UnityEngine;

public class GreenInkDrop : MonoBehaviour
{
	
	private void OnEnable ()
	{
		// Calculate lets a line drawn on top of the drop convert without a fresh trigger entry.
		// OnDisable unsubscribes so destroyed drops are not called.
		DrawingScript.Calculate += Recalculate;
	}
	
	private void OnDisable ()
	{
		DrawingScript.Calculate -= Recalculate;
	}

	/// <summary>
	/// Checks if a drawn line has touched the ink drop, and
	/// Changes line colour to green if it has.
	/// </summary>
	/// <param name="other">The object of another collider that this object has touched.</param>
	private void OnTriggerEnter2D(Collider2D other)
	{
		// Checking the whole line stops a second GreenLine being added.
		if (other.tag == "Dot" && other.transform.root.GetComponentInChildren<GreenLine>() == null)
		{
			other.transform.root.gameObject.AddComponent<GreenLine>();
		}
	}
	
	/// <summary>
	/// Checks if a drawn line overlaps the ink drop.
	/// Then changes the colour of the line if it does.
	/// </summary>
	private void Recalculate()
	{
		// OverlapCircle returns a single collider, so a line converts here only if that collider
		// is a Dot.
		Collider2D other = Physics2D.OverlapCircle (new Vector2 (transform.position.x, transform.position.y), 0.1f);
		if (other != null && other.tag == "Dot" && other.transform.root.GetComponentInChildren<GreenLine>() == null)
		{
			other.transform.root.gameObject.AddComponent<GreenLine>();
		}
	}
}
