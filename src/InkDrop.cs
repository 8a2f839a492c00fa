using UnityEngine;

public class InkDrop : MonoBehaviour {

	public AudioClip collectedClip;
	
	/// <summary>
	/// Gives the player more ink if player has touched the ink drop.
	/// Then destroys the ink drop.
	/// </summary>
	/// <param name="other">Object the ink drop has collided with.</param>
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			//give the player more ink
			other.GetComponent<DrawingScript>().ink += 50;
			// Plays through the player's AudioSource because this drop is destroyed immediately
			// after.
			other.GetComponent<PlayerHealth>().audioSource.clip = collectedClip;
			other.GetComponent<PlayerHealth>().audioSource.Play();
			
			Destroy (gameObject);
		}
	}
}
