using UnityEngine;

public class HedgeHog : MonoBehaviour {

	public float distanceInOneDirection;
	private float timer;
	/// <summary>
	/// Starts facing left, matching -1 in the force direction.
	/// </summary>
	private float facing = -1f;

	/// <summary>
	/// Hedgehog moves right, then left, and vice versa.
	/// </summary>
	private void FixedUpdate ()
	{
		timer += Time.deltaTime;
		
		// Each leg lasts distanceInOneDirection / 3 seconds. At the 3 units/s cap that covers
		// about that distance, e.g. 6 flips every 2 s.
		if (timer >= distanceInOneDirection/3)
		{
			Flip ();
			timer = 0;
		}
		
		// Pushes until 3 units/s. The clamp below keeps vertical velocity, so the hedgehog still falls.
		if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) <= 3f)
		{
			GetComponent<Rigidbody2D>().AddForce(new Vector2(facing * 100, 0f));
		}

		if (Mathf.Abs (GetComponent<Rigidbody2D>().velocity.x) > 3f)
			GetComponent<Rigidbody2D>().velocity = new Vector2 (3f * facing, GetComponent<Rigidbody2D>().velocity.y);
	}
	
	private void Flip()
	{
		// Switch the way the enemy is labelled as facing.
		facing *= -1;
		
		// Multiply the enemy's x local scale by -1.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

	
	/// <summary>
	/// Kills the enemy when impacted by an object hard enough.
	/// </summary>
	/// <param name="collision">Collision.</param>
	private void OnCollisionEnter2D ( Collision2D collision )
	{
		// Only impacts faster than 15 units/s kill.
		if ( collision.relativeVelocity.magnitude > 15f )
		{
			GetComponent<Animator> ( ).SetTrigger ( "Death" );
			Destroy ( gameObject, 1f );
			// Disabled so FixedUpdate stops pushing during the one-second death animation.
			gameObject.GetComponent<HedgeHog>().enabled = false;
			GetComponent<Rigidbody2D>().velocity = new Vector2 (0f,0f);
		}
	}
		                                     
}
