/*
 * Once activated, rotates dir×30 degrees per second until angle/30 seconds elapse; for example,
 * angle 90 runs three seconds.
 */
using UnityEngine;

public class Wheel2 : MonoBehaviour {

	public int wheelID;
	public float angle;
	public bool activated;
	public float dir;
	private float timer;

	void FixedUpdate () {
		if(activated)
		{
			if(timer<angle/30f)
			{
				timer += Time.deltaTime;
				transform.Rotate(new Vector3(0,0,dir*30*Time.deltaTime));
			}
		}
	}
}
