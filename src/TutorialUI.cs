/*
 * Removes its game object five seconds after Start. AddTo drops the timer if the object is
 * destroyed sooner.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

	public class TutorialUI : MonoBehaviour 
	{

		/// <summary>
		/// Destroys itself after 5 seconds.
		/// </summary>
		void Start()
		{
			Observable.Timer (System.TimeSpan.FromSeconds (5)).Subscribe (_ => 
			                                                              {
				
				Destroy (gameObject);


			}).AddTo (this);
		}

		
	}
