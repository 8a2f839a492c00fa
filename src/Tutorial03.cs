using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using System;

public class Tutorial03 : MonoBehaviour {

	public Image img1;
	public Text txt3;
	/// <summary>
	/// Fade UI element and waits for player to push Eraser Button. Also enables to erase cause the eraser button is inactive.
	/// </summary>
	void OnEnable()
	{

		Observable.FromCoroutine (Blink).Subscribe ().AddTo (this);


		// Grants one eraser so the eraser button works during the tutorial.
		GameObject.FindGameObjectWithTag ("Player").GetComponent<DrawingScript> ().erasers++;
		
	}
	void Update()
	{
		
		// Moves on as soon as eraser mode turns on.
		if (GameObject.FindGameObjectWithTag("Player").GetComponent<DrawingScript>().eraserModeProp) {
			MessageBroker.Default.Publish(Message.Create("InstantiateTutorial","Tutorial04"));
		}
		
	}


	IEnumerator Blink()
	{
		while (true)
		{
			img1.DOFade(0,1);
			txt3.DOFade(0,1);
			yield return new WaitForSeconds(1);
			img1.DOFade(1,1);
			txt3.DOFade(1,1);
			yield return new WaitForSeconds(1);
		}
	}
}
