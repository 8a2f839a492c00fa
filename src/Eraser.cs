/*
 * Moves an eraser back and forth along x and wipes out the lines it touches. FixedUpdate pushes it
 * in the facing direction, caps horizontal speed at 2, and turns it every distanceInOneDirection /
 * 2 seconds. At the capped speed, each leg covers roughly distanceInOneDirection units, for
 * example 4 units in 2 seconds.
 */
using UnityEngine;

public class Eraser : MonoBehaviour 
{
    public float distanceInOneDirection;
    private float timer;
    /// <summary>
    /// Starts at -1, so the first push is toward negative x.
    /// </summary>
    private float facing = -1;

    void FixedUpdate()
    {
        timer += Time.deltaTime;

        if (timer >= distanceInOneDirection / 2)
        {
            Flip();
            timer = 0;
        }

        if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) <= 2)
        {
            // Below the cap, a force of 50 along facing speeds the eraser up, or turns it around
            // after a Flip.
            GetComponent<Rigidbody2D>().AddForce(new Vector2(facing * 50, 0));
        }

        if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > 2)
        {
            // Vertical speed is kept, so the eraser still falls.
            GetComponent<Rigidbody2D>().velocity = new Vector2(2 * facing, GetComponent<Rigidbody2D>().velocity.y);
        }
    }

    void Flip()
    {
        facing *= -1;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Dot")
        {
            // Sparks start from the origin and appear only at dots more than about 0.707 from the
            // previous spark; the whole line's root is then destroyed.
            Transform[] childTransforms = other.transform.root.GetComponentsInChildren<Transform>();
            Vector3 position = Vector3.zero;
            foreach (Transform t in childTransforms)
            {
                if (t.tag == "Dot" && Vector3.SqrMagnitude(position - t.transform.position) > 0.5f)
                {
                    position = t.transform.position;
                    Instantiate(Resources.Load("Sparks"), t.transform.position, Quaternion.identity);
                }
            }

            Destroy(other.transform.root.gameObject);
        }
    }
}
