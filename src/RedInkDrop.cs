using UnityEngine;

public class RedInkDrop : MonoBehaviour
{
	
	private void OnEnable ()
	{
		// Calculate lets a line drawn over the drop turn red without a fresh trigger entry.
		// OnDisable unsubscribes so destroyed drops are not called.
		DrawingScript.Calculate += Recalculate;
	}
	
	private void OnDisable ()
	{
		DrawingScript.Calculate -= Recalculate;
	}

	/// <summary>
	/// Checks if a drawn line has touched the ink drop, and
	/// Changes line colour to red if it has.
	/// </summary>
	/// <param name="other">The object of another collider that this object has touched.</param>
	private void OnTriggerEnter2D(Collider2D other)
	{
		// Checking the whole line prevents a second RedLine.
		if (other.tag == "Dot" && other.transform.root.GetComponentInChildren<RedLine>() == null)
		{
			other.transform.root.gameObject.AddComponent<RedLine>();
		}
	}
	
	/// <summary>
	/// Checks if a drawn line overlaps the ink drop.
	/// Then changes the colour of the line if it does.
	/// </summary>
	private void Recalculate()
	{
		// OverlapCircle returns one collider, so conversion needs that collider to be a Dot.
		Collider2D other = Physics2D.OverlapCircle (new Vector2 (transform.position.x, transform.position.y), 0.1f);
		if (other != null && other.tag == "Dot" && other.transform.root.GetComponentInChildren<RedLine>() == null)
		{
			other.transform.root.gameObject.AddComponent<RedLine>();
		}
	}
}
