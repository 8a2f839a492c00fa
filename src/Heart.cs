using UnityEngine;

public class Heart : MonoBehaviour {

	public AudioClip collectedClip;
	
	/// <summary>
	/// Gives the player health if player has touched the heart pickup object.
	/// Then destroys the object.
	/// </summary>
	/// <param name="other">Object the heart has collided with.</param>
	private void OnTriggerEnter2D(Collider2D other)
	{
		// Health may briefly pass 100. PlayerHealth.Update clamps it, so 80 + 50 ends as 100.
		if (other.tag == "Player")
		{
			//give the player health
			other.GetComponent<PlayerHealth>().health += 50f;
			// Uses the player's AudioSource because this object is destroyed straight away.
			other.GetComponent<PlayerHealth>().audioSource.clip = collectedClip;
			other.GetComponent<PlayerHealth>().audioSource.Play();

			Destroy(gameObject);
		}
	}
}
