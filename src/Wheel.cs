/*
 * Clamps this body's spin each physics step to ±30 degrees per second, keeping its direction.
 */
using UnityEngine;

public class Wheel : MonoBehaviour {
	
	void FixedUpdate () {

		if(Mathf.Abs(GetComponent<Rigidbody2D>().angularVelocity)>30)
			GetComponent<Rigidbody2D>().angularVelocity = Mathf.Sign(GetComponent<Rigidbody2D>().angularVelocity) * 30;
	
	}
}
