/*
 * Keeps a camera rig (this object) following the player, turns it from InputManager look input,
 * and pulls the main camera in when geometry lies between it and its pivot. Awake finds the input,
 * player and main camera, records the camera's starting local z as its resting distance, locks the
 * cursor and reads sensitivity from PlayerPrefs (0.55 if unset). HandleAllCameraMovement runs
 * follow, rotation and collision in that order; nothing in this class calls it, so another script
 * must drive it. Rotation is skipped while PauseMenu.isPaused is set.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    private InputManager inputManager;
    public Transform targetTransform;
    public Transform cameraPivot;
    public Transform cameraTransform;
    public LayerMask collisionLayers;
    /// <summary>
    /// The camera's starting local z, kept as the resting offset; its absolute value is also the
    /// sphere-cast length.
    /// </summary>
    private float defaultPosition;
    private Vector3 cameraVectorPosition;
    /// <summary>
    /// SmoothDamp's running velocity, carried between calls so the follow motion stays continuous.
    /// </summary>
    private Vector3 cameraFollowVelocity = Vector3.zero;
    public float cameraCollisionOffSet = 0.1f;
    public float minimumCollisionOffSet = 0.7f;
    public float cameraCollisionRadius = 0.2f;
    public float cameraFollowSpeed = 0.01f;
    public float cameraLookSpeed = 0.5f;
    public float cameraPivotSpeed = 0.5f;
    public float sensitivityMultiplayer = 0.5f;
    public float lookAngle; 
    public float pivotAngle; 
    public float minimumPivotAngle = -70;
    public float maximumPivotAngle = 80;

    private void Awake()
    {
        inputManager = FindObjectOfType<InputManager>();
        targetTransform = FindAnyObjectByType<PlayerManager>().transform;
        cameraTransform = Camera.main.transform;
        defaultPosition = cameraTransform.localPosition.z;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        sensitivityMultiplayer = PlayerPrefs.GetFloat("Sensitivity", 0.55f);
    }

    public void HandleAllCameraMovement()
    {
        FollowTarget();
        RotateCamera();
        HandleCameraCollision();
    }

    private void FollowTarget()
    {
        // With a smooth time of 0.01 seconds the rig reaches the target almost at once.
        Vector3 targetCameraPosition = Vector3.SmoothDamp(transform.position, targetTransform.position, ref cameraFollowVelocity, cameraFollowSpeed);
        transform.position = targetCameraPosition;
    }

    private void RotateCamera()
    {
        if (!PauseMenu.isPaused)
        {
            // The yaw accumulates without bounds, e.g. input 2 × 0.5 × 0.55 adds 1.1 degrees.
            lookAngle = lookAngle + (inputManager.cameraInputX * cameraLookSpeed * sensitivityMultiplayer);
            // Subtracting means upward input lowers the x angle, which tilts the view up; the
            // clamp then keeps it within -70 to 80 degrees.
            pivotAngle = pivotAngle - (inputManager.cameraInputY * cameraPivotSpeed * sensitivityMultiplayer);
            pivotAngle = Mathf.Clamp(pivotAngle, minimumPivotAngle, maximumPivotAngle);
            Vector3 rotation = Vector3.zero;
            // Yaw goes on the rig and pitch on the pivot's local rotation, so pitching never
            // changes the rig's heading.
            rotation.y = lookAngle;
            Quaternion targetRotation = Quaternion.Euler(rotation);
            transform.rotation = targetRotation;
            rotation = Vector3.zero;
            rotation.x = pivotAngle;
            targetRotation = Quaternion.Euler(rotation);
            cameraPivot.localRotation = targetRotation;
        }
    }

    private void HandleCameraCollision()
    {
        float targetPosition = defaultPosition;
        RaycastHit hit;
        Vector3 direction = cameraTransform.position - cameraPivot.position;
        direction.Normalize();
        // Casts from the pivot toward the camera, as far as the resting distance, against
        // collisionLayers only.
        if (Physics.SphereCast(cameraPivot.transform.position, cameraCollisionRadius, direction, out hit, Mathf.Abs(targetPosition), collisionLayers))
        {
            float distance = Vector3.Distance(cameraPivot.position, hit.point);
            // A hit 2.0 away with offset 0.1 gives -1.9, keeping the camera just short of the
            // surface.
            targetPosition = -(distance - cameraCollisionOffSet);
        }
        if (Mathf.Abs(targetPosition) < minimumCollisionOffSet)
        {
            // A target nearer than 0.7, e.g. -0.3, is pushed further back to -1.0.
            targetPosition = targetPosition - minimumCollisionOffSet;
        }
        // Moves 20% of the remaining gap per call; x and y of cameraVectorPosition are never set,
        // so the camera's local x and y become 0.
        cameraVectorPosition.z = Mathf.Lerp(cameraTransform.localPosition.z, targetPosition, 0.2f);
        cameraTransform.localPosition = cameraVectorPosition;
    }

    /// <summary>
    /// Undoes the cursor lock set in Awake; nothing in this class calls it.
    /// </summary>
    public void UnlockCursor()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

}
