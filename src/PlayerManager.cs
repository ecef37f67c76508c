using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    private CameraManager cameraManager;

    private void Awake()
    {
        cameraManager = FindObjectOfType<CameraManager>();
    }

    private void LateUpdate()
    {
        // The camera moves after everything else has moved this frame.
        cameraManager.HandleAllCameraMovement();
    }
}
