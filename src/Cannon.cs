/*
 * Aims and fires a cannon. Every 4 seconds of physics time it turns the barrel to a random angle
 * from 0 to maxAngle and sets the Fire animator trigger. While the public fire flag is set, it
 * launches a pin from spawnPoint at most every half second, plays a sound and pushes the pin along
 * its own down axis.
 */
using UnityEngine;

public class Cannon : MonoBehaviour {

    public GameObject pin;
    public Transform spawnPoint;
    public Transform cannonTr;
    public bool fire;
    private float fireTimer;
    private float timer;
    public float maxAngle = 50f;
    private Animator anim;

	// Use this for initialization
	void Start ()
    {
        timer = 0;
        anim = GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update ()
    {
        if (timer >= 4)
        {
            Quaternion angle = Quaternion.Euler(new Vector3(0, 0, Random.Range(0f, maxAngle)));
            cannonTr.rotation = angle;
            anim.SetTrigger("Fire");
            timer = 0;
        }

        if (fire && fireTimer >= 0.5f)
        {
            // The sign of localScale.x mirrors the angle: with x = -1 and the barrel at 30
            // degrees, the pin spawns at -120 degrees.
            Quaternion agl = Quaternion.Euler(new Vector3(0, 0, transform.localScale.x * (90 + cannonTr.rotation.eulerAngles.z)));
            GameObject g = Instantiate(pin, spawnPoint.position, agl) as GameObject;
            GetComponent<AudioSource>().Play();
            g.GetComponent<Rigidbody2D>().AddForce(-g.transform.up * 100);
            fireTimer = 0;
        }
	}

    void FixedUpdate()
    {
        // Both timers advance only in FixedUpdate, which does not run while Time.timeScale is 0,
        // so the cannon waits while a drawing or eraser mode has stopped time.
        timer += Time.deltaTime;
        fireTimer += Time.deltaTime;
    }


}
