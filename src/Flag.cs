using UnityEngine;
using UnityEngine.SceneManagement;

public class Flag : MonoBehaviour
{

	/// <summary>
	/// Checks to see if player has reached the end of the level.
	/// Then loads the win screen UI if player has touched the flag.
	/// </summary>
	/// <param name="other">Object the flag has collided with.</param>
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			// Hides the in-game UI so only the win screen shows.
			GameObject.FindGameObjectWithTag("GameUI").GetComponent<Canvas>().enabled = false;
			Instantiate(Resources.Load("UI/WinUI"));
			other.GetComponent<PlayerControl>().anim.SetTrigger("Win");
			// Stops movement and drawing once the level is won.
			other.GetComponent<PlayerControl>().enabled = false;
			other.GetComponent<DrawingScript>().enabled = false;
			other.GetComponent<PlayerHealth>().enabled = false;
			// The scene name must parse as an integer, and it indexes GameManager.control.level.
			int levelid = int.Parse(SceneManager.GetActiveScene().name);
			GameManager.control.level[levelid] = true;  //assigns index for levelid as being completed
			GameManager.control.lastlevel = levelid;
			GameManager.control.Save();   // saving progress

		}
	}
}
