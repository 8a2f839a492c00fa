using UnityEngine;

public class TumbleWeed : MonoBehaviour
{

	private float timer;
	
	private void FixedUpdate ()
	{
		timer += Time.deltaTime;
		
		// Each tumbleweed lasts at most 15 seconds.
		if (timer >= 15f)
		{
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Checks to see if there is a collision with the player
	/// if so than deal damages to the player
	/// </summary>
	/// <param name="other">The object of another collider that this object has touched.</param> 
	private void OnTriggerEnter2D ( Collider2D other )
	{
		// Only a living player is hit. The weed is destroyed even if TakeDamage's cooldown ignores
		// the hit.
		if ( other.tag == "Player" && other.GetComponent<PlayerHealth>().health > 0f )
		{
			other.GetComponent<PlayerHealth>().TakeDamage(10f);
			Destroy (gameObject);
		}
	}
}
