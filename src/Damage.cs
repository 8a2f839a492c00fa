/*
 * Hurts a Player-tagged collider by damage for every physics step it stays inside, while its
 * health is above zero.
 */
using UnityEngine;

public class Damage : MonoBehaviour {

    public float damage = 10;
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player" && other.GetComponent<PlayerHealth>().health > 0)
        {
            other.GetComponent<PlayerHealth>().TakeDamage(damage);
        }
    }
}
