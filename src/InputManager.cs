/*
 * Copies the two mouse axes into public fields on each Update, where they stay until the next one.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public float cameraInputX;
    public float cameraInputY;

    private void Update()
    {
        cameraInputX = Input.GetAxis("Mouse X");
        cameraInputY = Input.GetAxis("Mouse Y");
    }
}
