using UnityEngine;

/// <summary>
/// Deletes drawn lines it touches, then removes itself 3 seconds after its first hit.
/// </summary>
public class EraserPhysics : MonoBehaviour {

	private float timer;
	private bool hit;

	/// <summary>
	/// Object is removed after 3 seconds if it hits an obstacle.
	/// </summary>
	private void FixedUpdate()
	{	
		// The countdown only advances after a hit, so an object that never hits anything stays.
		if (hit)
			timer += Time.deltaTime;
		
		if (timer >= 3f)
		{
			timer = 0f;
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Checks to see if this object has touched a drawn line.
	/// It then instantiates sparks along the line
	/// and deletes said line.
	/// </summary>
	/// <param name="other">The object of another collider that this object has touched.</param>
	private void OnTriggerEnter2D(Collider2D other)
	{		
		if (other.tag == "Dot")
		{
			Transform[] dots = other.transform.root.GetComponentsInChildren<Transform>();

			Vector3 prevPos = Vector3.zero;
			foreach (Transform dot in dots)
			{
				// The root and non-dot children are skipped by the tag check. A spark needs a
				// squared distance above 0.5 (about 0.71 units) from the last spark, so close dots
				// share one.
				if (dot.tag == "Dot" && Vector3.SqrMagnitude(prevPos - dot.transform.position) > 0.5f)
				{
					prevPos = dot.transform.position;
					Instantiate(Resources.Load("Sparks"), dot.transform.position, Quaternion.identity);
				}
				
			}
			
			// Starts the removal countdown in FixedUpdate.
			hit = true;
			// The whole line goes, not just the touched dot.
			Destroy(other.transform.root.gameObject);
		}
	}
	
	/// <summary>
	/// Checks to see if tool object has collided with any object.
	/// </summary>
	/// <param name="col">Object this object has collided with.</param>
	private void OnCollisionEnter2D(Collision2D col)
	{
		hit = true;
	}
}
