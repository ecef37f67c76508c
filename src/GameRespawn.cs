/*
 * Sends this object back to its current respawn point and counts a death when R is pressed, when
 * its y drops below threshold, or when it enters a Spike trigger. Entering a CheckPoint trigger
 * moves the respawn point to that checkpoint.
 */
using UnityEngine;

public class GameRespawn : MonoBehaviour
{
    private Vector3 spawnPoint;
    private Vector3 respawnPoint;
    public float threshold;
    public static int death;
    // Start is called before the first frame update
    void Start()
    {
        // The count is static and is read by other scripts, so Start resets it to zero.
        death = 0;
        spawnPoint = transform.position;
        respawnPoint = spawnPoint;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.R))
        {
            respawnPlayer();
        }
    }

    private void FixedUpdate()
    {
        // Checked on every physics step.
        if(transform.position.y < threshold)
        {
            respawnPlayer();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("CheckPoint"))
        {
            respawnPoint = other.transform.position;
        }
        if (other.gameObject.CompareTag("Spike"))
        {
            respawnPlayer();
        }
    }

    

    private void respawnPlayer()
    {
        // Every respawn counts, including one triggered by pressing R.
        death++;
        transform.position = respawnPoint;
    }
}
