/*
 * Blinks this sprite endlessly, fading out over half a second and back in, so one cycle lasts one
 * second; AddTo stops the loop.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UniRx;

public class TutorialHand : MonoBehaviour {


	/// <summary>
	/// Fades the call to action.
	/// </summary>
	void OnEnable()
	{
		Observable.FromCoroutine (Blink).Subscribe ().AddTo (this);
		
		
		
	}
	IEnumerator Blink()
	{
		while (true)
		{
			GetComponent<SpriteRenderer>().DOFade(0,.5f);
			yield return new WaitForSeconds(.5f);
			GetComponent<SpriteRenderer>().DOFade(1,.5f);
			yield return new WaitForSeconds(.5f);
		}
	}

}
