using UnityEngine;

public class TutorialCaller : MonoBehaviour {

	public string type;

	/// <summary>
	/// Calls the tutorials when player enters any of the trigger colliders and destoryes itself.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "Player") {
			// The type string must name a prefab under Resources/UI.
			Instantiate(Resources.Load("UI/"+type));
			// Destroyed after the first trigger so the tutorial appears only once.
			Destroy(gameObject);
		}
	}
}
