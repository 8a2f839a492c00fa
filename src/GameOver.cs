using UnityEngine;

public class GameOver : MonoBehaviour {
	

	/// <summary>
	/// Calls the FailedUI when Player enters any of the collider, destroy the player and disable the GameUI.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerEnter2D (Collider2D other)
	{
		// Hides the game UI, removes the player and spawns the failed screen from Resources.
		if (other.tag == "Player") {

			GameObject.FindGameObjectWithTag ("GameUI").GetComponent<Canvas> ().enabled = false;
			Destroy (other.gameObject);
			Instantiate(Resources.Load("UI/FailedUI"));

		}
		// Objects on layer 11 are removed as well when they touch this trigger.
		if (other.gameObject.layer == 11) {
			Destroy (other.gameObject);
		}

	}
}
