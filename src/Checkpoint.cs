using UnityEngine;

public class Checkpoint : MonoBehaviour {

	public bool isLastCheckpoint;
	public float ink;
	public int erasers;
	public float health;

	/// <summary>
	/// Records the player's ink, erasers and health when the player passes,
	/// and makes this the only last checkpoint.
	/// </summary>
	/// <param name="other">Object the checkpoint has collided with.</param>
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			ink = other.GetComponent<DrawingScript>().ink;
			erasers = other.GetComponent<DrawingScript>().erasers;
			health = other.GetComponent<PlayerHealth>().health;

			foreach (GameObject checkpoint in GameObject.FindGameObjectsWithTag("CheckPoint"))
			{
				checkpoint.GetComponent<Checkpoint>().isLastCheckpoint = false;
			}
			isLastCheckpoint = true;
		}
	}
}
