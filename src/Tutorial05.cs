/*
 * Pinch-gesture step. It loops a hand animation and moves on to step six after a fixed delay, with
 * no player input needed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using System;

public class Tutorial05 : MonoBehaviour 
{

	public Text zoomTxt;
	public RectTransform lefthand;
	public RectTransform leftInit;
	public RectTransform leftEnd;
	public RectTransform righthand;
	public RectTransform rightInit;
	public RectTransform rightEnd;




	void Start()
	{

		Observable.FromCoroutine(Pinch).Subscribe().AddTo(this);

		// Fires once, three seconds after Start. AddTo cancels it if this object is destroyed
		// first.
		Observable.Timer(TimeSpan.FromSeconds(3)).Subscribe(_ => {

			MessageBroker.Default.Publish(Message.Create("InstantiateTutorial","Tutorial06"));

		}).AddTo(this);
		
	}


	/// <summary>
	/// Coroutine for fading and moving hand UI to demostrate pinching
	/// </summary>
	/// <returns>The pinching animation.</returns>
	IEnumerator Pinch()
	{
		while (true)
		{			
			zoomTxt.DOFade(0,1);
			// Each one-second half-cycle tweens both hands toward the end markers and then back to
			// the start markers while the text fades out and in.
			lefthand.DOAnchorPos(leftEnd.anchoredPosition,1);
			righthand.DOAnchorPos(rightEnd.anchoredPosition,1);
			yield return new WaitForSeconds(1);
			zoomTxt.DOFade(1,1);
			lefthand.DOAnchorPos(leftInit.anchoredPosition,1);
			righthand.DOAnchorPos(rightInit.anchoredPosition,1);
			yield return new WaitForSeconds(1);
		}
	}
	

}
