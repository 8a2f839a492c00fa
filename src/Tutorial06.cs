/*
 * Final tutorial step. It blinks a ready prompt, and a click on the Go button plays this object's
 * audio, if present, and loads scene "1".
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UniRx;

public class Tutorial06 : MonoBehaviour {

	public Button btnGo;
	public Text txtReady;
	/// <summary>
	/// Fades the call to action.
	/// </summary>
	void OnEnable()
	{
		Observable.FromCoroutine (Blink).Subscribe ().AddTo (this);

		btnGo.OnClickAsObservable ().Subscribe (_ => 
		{
			OnClick (btnGo.GetInstanceID ());
		}).AddTo (this);



	}
	void OnClick(int buttonId)
	{
		if (GetComponent<AudioSource> () != null) {
			
			GetComponent<AudioSource> ().Play ();
			
		}
		// The only caller passes btnGo's own id, so every click routed here passes this check.
		if (buttonId == btnGo.GetInstanceID()) {	
			StartCoroutine(LoadLevel("1",0.5f));		
				
		}
	}

	IEnumerator Blink()
	{
		while (true)
		{
			txtReady.DOFade(0,1);
			yield return new WaitForSeconds(1);
			txtReady.DOFade(1,1);
			yield return new WaitForSeconds(1);
		}
	}
	/// <summary>
	/// Waits the given seconds before loading the named scene; with 0.5 s the click audio can start
	/// first.
	/// </summary>
	IEnumerator LoadLevel(string level, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		SceneManager.LoadScene (level);
	}
}
