/*
 * Turns a child block into loose debris. A hit faster than breakForce detaches it. In the next
 * physics step, a parentless block with no Rigidbody2D gets a very light one, so it falls, and it
 * is destroyed a second later.
 */
using UnityEngine;

public class BreakableBlock : MonoBehaviour {

    public float breakForce = 10;

    void FixedUpdate()
    {
        if (transform.parent == null && GetComponent<Rigidbody2D>() == null)
        {
            Rigidbody2D rg = gameObject.AddComponent<Rigidbody2D>();
            rg.mass = 0.001f;
            Destroy(gameObject, 1);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.relativeVelocity.magnitude > breakForce)
        {
            Break();
        }
    }

    public void Break()
    {
        // DetachChildren frees every direct child of the root, so one hit loosens the whole group,
        // not just this block.
        transform.root.DetachChildren();
        transform.parent = null;
        Destroy(gameObject, 1);
    }

    void OnDisable()
    {
        // Sparks appear only when a Rigidbody2D is present, such as the one FixedUpdate adds to a
        // detached block.
        if (GetComponent<Rigidbody2D>() != null)
        {
            Instantiate(Resources.Load("Sparks"), transform.position, Quaternion.identity);
        }
    }
}
