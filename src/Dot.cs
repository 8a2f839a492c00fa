/*
 * One point of a drawn line. While enabled, it listens to DrawingScript.Calculate. When that event
 * fires, a dot touching Ground strips the hinge and body from its root, which fixes the whole line
 * in place. Hard hits play the line's sound, and Block colliders are ignored after the first
 * contact.
 */
using UnityEngine;

public class Dot : MonoBehaviour 
{
    void OnEnable()
    {
        DrawingScript.Calculate += Recalculate;
    }

    void OnDisable()
    {
        DrawingScript.Calculate -= Recalculate;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // GetComponentInParent also searches this dot itself, so the sound needs a LineScript here
        // or on an ancestor.
        if (collision.relativeVelocity.magnitude > 10f && transform.GetComponentInParent<LineScript>() != null)
        {
            transform.GetComponentInParent<LineScript>().Sound();
        }

        if (collision.gameObject.tag == "Block")
        {
            Physics2D.IgnoreCollision(collision.collider, GetComponent<Collider2D>());
        }
    }

    void Recalculate()
    {
        // A radius of 0.1 around the dot's centre; one Ground collider inside it is enough.
        Collider2D[] cols = Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 0.1f);
        foreach (Collider2D cl in cols)
        {
            if (cl.tag == "Ground")
            {
                if (transform.root.GetComponent<HingeJoint2D>() != null)
                {
                    Destroy(transform.root.GetComponent<HingeJoint2D>());
                }

                if (transform.root.GetComponent<Rigidbody2D>() != null)
                {
                    Destroy(transform.root.GetComponent<Rigidbody2D>());
                }
            }             
        }
    }

}
