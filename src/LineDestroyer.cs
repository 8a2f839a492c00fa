using UnityEngine;

public class LineDestroyer : MonoBehaviour {

	/// <summary>
	/// Checks to see if this object has touched a drawn line.
	/// It then instantiates sparks along the line
	/// and deletes said line
	/// </summary>
	/// <param name="other">The object of another collider that this object has touched.</param>
	private void OnTriggerEnter2D(Collider2D other)
	{		
		if (other.tag == "Dot")
		{
			// Includes the root. The tag check below skips it.
			Transform[] dots = other.transform.root.GetComponentsInChildren<Transform>();

			Vector3 prevPos = Vector3.zero;
			foreach (Transform dot in dots)
			{
				// A spark needs a squared distance above 0.5 (about 0.71 units) from the last
				// spark.
				if (dot.tag == "Dot" && Vector3.SqrMagnitude(prevPos - dot.transform.position) > 0.5f)
				{
					prevPos = dot.transform.position;
					Instantiate(Resources.Load("Sparks"), dot.transform.position, Quaternion.identity);
				}
				
			}
			// Removes the whole line, not just the touched dot.
			Destroy(other.transform.root.gameObject);
		}
	}
}
