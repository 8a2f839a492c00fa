using UnityEngine;
using UnityEngine.UI;


public class LevelButton : MonoBehaviour {

	public Sprite done;
	public Sprite closed;
	public int number;


	/// <summary>
	/// Set the appearance of the button , it depends on if the level is closed, open or done.
	/// </summary>
	void Awake()
	{

		// A level counts as done when its own flag is set; it shows the done sprite.
		if (GameManager.control.level [number]) {		
		
			transform.FindChild("Image").GetComponent<Image>().color = Color.white;		
			transform.FindChild("Image").GetComponent<Image>().sprite = done;
		
		}

		// Reads number - 1, so number must be at least 1 or this throws on index -1. Open but not
		// done hides the image.
		if (GameManager.control.level [number - 1] && !GameManager.control.level [number]) {
			transform.FindChild("Image").GetComponent<Image>().color = Color.clear;
		
		}

		// Locked while the previous level is not done.
		if (!GameManager.control.level [number -1]) {
			
			GetComponent<Button>().interactable = false;
			transform.FindChild("Image").GetComponent<Image>().sprite = closed;
		}
	}
		


}
