/*
 * Bursts every 10 seconds: the timer adds physics-step time, and Burst plays the effect and resets
 * it.
 */
using UnityEngine;

public class Volcano : MonoBehaviour {

	private float timer;

	void FixedUpdate()
	{
		timer += Time.deltaTime;
		if (timer >= 10f)
		{
			Burst();
		}
	}
	
	/// <summary>
	/// Volcano burst
	/// </summary>
	private void Burst()
	{
		GetComponent<Animator>().SetTrigger("Action");
		GetComponent<AudioSource>().Play();
		
		timer = 0f;
	}
}
