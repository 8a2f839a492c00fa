using UnityEngine;

public class Pin : MonoBehaviour {

	private float timer;
	private bool hit;
	private Vector3 pos;


	/// <summary>
	/// Object is removed after 3 seconds if it hits an obstacle.
	/// </summary>
	private void FixedUpdate()
	{	
		if (hit)
			timer += Time.deltaTime;
		
		if (timer >= 3f)
		{
			timer = 0f;
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Deals damage to the player if the player has touched a pin.
	/// Then destroys the pin.
	/// </summary>
	/// <param name="other">Object the pin has collided with.</param>
	private void OnTriggerEnter2D(Collider2D other)
	{
		// Anything other than the player starts the 3-second removal countdown.
		if (other.tag == "Player")
		{
			// The pin is destroyed on touching a living player even if TakeDamage's one-second
			// cooldown ignores the hit.
			if (other.GetComponent<PlayerHealth>().health > 0f)
			{
				other.GetComponent<PlayerHealth>().TakeDamage(10f);
				Destroy(gameObject);
			}
		}
		else
			hit = true;
		
	}
	
	/// <summary>
	/// Checks to see if this object has collided with an object.
	/// </summary>
	/// <param name="col">Object this object has collided with.</param>
	private void OnCollisionEnter2D(Collision2D col)
	{
		hit = true;
	}
}
