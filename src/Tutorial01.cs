using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using System;

public class Tutorial01 : MonoBehaviour {



	public Image touchImage;
	public Text pressText;// hand image and press text references

	/// <summary>
	/// Waits for player to push the drawing button.
	/// </summary>
	void OnEnable()
	{

		Observable.FromCoroutine (Blink).Subscribe ().AddTo (this);


	}

	void Update()
	{
		// Asks for the next step every frame while draw mode is on; TutorialSceneController
		// replaces this object, which ends the loop.
		if (GameObject.FindGameObjectWithTag("Player").GetComponent<DrawingScript>().drawmodeProp) {
			
			MessageBroker.Default.Publish(Message.Create("InstantiateTutorial","Tutorial02"));
		}
	}

	/// <summary>
	/// Coroutine for fading the hand image and press text
	/// </summary>
	/// <returns>The blinking image and text.</returns>
	IEnumerator Blink()
	{
		while (true)
		{

			// Each fade takes 1 second and matches the wait, so one full blink cycle lasts 2
			// seconds.
			touchImage.DOFade(0,1);
			pressText.DOFade(0,1);
			yield return new WaitForSeconds(1);
			touchImage.DOFade(1,1);
			pressText.DOFade(1,1);
			yield return new WaitForSeconds(1);
		}
	}

}
