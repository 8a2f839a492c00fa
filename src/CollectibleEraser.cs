/*
 * When the Player-tagged collider enters, adds five erasers to its DrawingScript, plays the clip
 * on its audio source and removes this pickup.
 */
using UnityEngine;

public class CollectibleEraser : MonoBehaviour {

    public AudioClip collectedClip;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<DrawingScript>().erasers += 5;
            other.GetComponent<PlayerHealth>().audioSource.clip = collectedClip;
            other.GetComponent<PlayerHealth>().audioSource.Play();
            Destroy(gameObject);
        }
    }
}
