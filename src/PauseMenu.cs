/*
 * Each Escape press flips a static paused flag. Pausing asks the first CameraManager found to
 * unlock the cursor, and resuming locks the cursor and hides it directly.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public static bool isPaused;

    void Start()
    {
        // A static outlives a scene reload.
        isPaused = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            isPaused = !isPaused;
            if (isPaused)
            {
                FindObjectOfType<CameraManager>().UnlockCursor();
            }
            else
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
        }
    }
}
