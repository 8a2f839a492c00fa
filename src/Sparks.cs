/*
 * Spark effect removes itself a quarter second after it starts.
 */
using UnityEngine;

public class Sparks : MonoBehaviour {

	private void Start () {
		Destroy (gameObject, 0.25f);
	}

}
