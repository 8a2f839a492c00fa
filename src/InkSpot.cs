/*
 * Hinges a drawn line to this spot when one of its dots touches it, or lies within 0.1 units when
 * DrawingScript.Calculate fires.
 */
using UnityEngine;

public class InkSpot : MonoBehaviour {

	private void OnEnable ()
	{
		DrawingScript.Calculate += Recalculate;
	}
	
	private void OnDisable ()
	{
		DrawingScript.Calculate -= Recalculate;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Needs a Rigidbody2D and no existing hinge, so each line is pinned at most once, to the
		// first spot found.
		if (other.tag == "Dot" && other.transform.root.GetComponent<Rigidbody2D>() != null 
		    && other.transform.root.GetComponent<HingeJoint2D>() == null)
		{
			HingeJoint2D hj1 = other.transform.root.gameObject.AddComponent<HingeJoint2D>();
			// With no connected body, connectedAnchor is this spot in world space and anchor the
			// same point in the root's local space.
			hj1.connectedAnchor = new Vector2 (transform.position.x, transform.position.y);
			hj1.enableCollision = true;
			hj1.anchor = new Vector2(other.transform.root.InverseTransformPoint(transform.position).x, other.transform.root.InverseTransformPoint(transform.position).y);
		}
	}
	
	private void Recalculate()
	{
		Collider2D other = Physics2D.OverlapCircle (new Vector2 (transform.position.x, transform.position.y), 0.1f);
		if (other != null && other.tag == "Dot" && other.transform.root.GetComponent<Rigidbody2D>() != null  && other.transform.root.GetComponent<HingeJoint2D>() == null)
		{
			HingeJoint2D hj1 = other.transform.root.gameObject.AddComponent<HingeJoint2D>();
			hj1.connectedAnchor = new Vector2 (transform.position.x, transform.position.y);
			hj1.enableCollision = true;
			hj1.anchor = new Vector2(other.transform.root.InverseTransformPoint(transform.position).x, other.transform.root.InverseTransformPoint(transform.position).y);
		}
	}
}
