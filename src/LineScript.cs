/*
 * Sets a drawn line's Rigidbody2D mass from its dot count whenever DrawingScript.Calculate fires,
 * and plays its sound at most once per 0.3 seconds.
 */
using UnityEngine;

public class LineScript : MonoBehaviour {

	private float timer;

	private void OnEnable ()
	{
		DrawingScript.Calculate += CalculateMass;
	}
	
	private void OnDisable ()
	{
		DrawingScript.Calculate -= CalculateMass;
	}

	private void CalculateMass ()
	{

		Transform[] dots = GetComponentsInChildren<Transform>();
		int dotscount = 0;
		
		foreach (Transform dot in dots)
		{
			if (dot.tag == "Dot")
				dotscount ++;
		}
		
		if (GetComponent<Rigidbody2D>() != null)
		{
			// Each Dot weighs 0.05, so a 40-dot line has mass 2.
			GetComponent<Rigidbody2D>().mass = dotscount * 0.05f;
		} 
	}
	
	/// <summary>
	/// Plays sound if the object is moving
	/// </summary>
	public void Sound()
	{
		if (Mathf.Abs (Time.time - timer) > 0.3f)
		{
			timer = Time.time;
			GetComponent<AudioSource>().Play();
		}
	}
}
