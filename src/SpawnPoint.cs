using UnityEngine;

public class SpawnPoint : MonoBehaviour {

    public GameObject prefab;       // Object to spawn
    public float timePeriod;        // The interval between spawns
    private float timer;
    
    /// <summary>
    /// Instantiates the prefab when the timer exceeds the time period.
    /// </summary>
    private void FixedUpdate()
    {
        timer += Time.deltaTime;

        // Spawns once timer is strictly greater than timePeriod. A period of 0 spawns every
        // physics step.
        if (timer > timePeriod)
        {
            Instantiate (prefab, transform.position, Quaternion.identity);
            // Resetting to zero drops any overshoot, so intervals slightly exceed timePeriod.
            timer = 0f;
        }
    }
}
