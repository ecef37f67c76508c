/*
 * Destroys any object tagged Destroying whose collider enters this object's trigger.
 */
using UnityEngine;

public class DestroyOnCollision : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Destroying"))
        {
            Destroy(other.gameObject);
        }
    }
}
