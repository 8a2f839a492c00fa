/*
 * Makes a cloud strike at random times: the first strike comes after 15 to 30 seconds and each
 * later one 10 to 20 seconds after the last, playing its sound and Action trigger.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {

    private float timer;
    private float period;

	// Use this for initialization
	void Start () {
        period = Random.Range(15f, 30f);
	}
	
	void FixedUpdate ()
    {
        timer += Time.deltaTime;
        if (timer >= period)
        {
            Lightning();
        }
	}

    void Lightning()
    {
        GetComponent<AudioSource>().Play();
        GetComponent<Animator>().SetTrigger("Action");
        timer = 0;
        period = Random.Range(10f, 20f);
    }
}
