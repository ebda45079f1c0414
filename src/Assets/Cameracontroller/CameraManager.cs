using UnityEngine;

/// <summary>
/// Handles middle-mouse dragging and scroll-wheel zoom each frame, and moves the camera along a
/// fixed 30-degree yaw when MoveCamera is called.
/// </summary>
public class CameraManager : MonoBehaviour
{
    private Camera gameCamera;

    public float movementSpeed;
    public float dragSpeed;
    public float zoomSpeed;
    public float orthographicSizeMin, orthographicSizeMax, fovMin, fovMax;
    
    /// <summary>
    /// World-space point under the cursor when the middle button was pressed; each drag frame
    /// measures against it.
    /// </summary>
    private Vector3 dragOrigin;

    private void Start()
    {
        // The handlers dereference gameCamera, so they rely on this GameObject having a Camera
        // component.
        gameCamera = GetComponent<Camera>();
    }

    private void Update()
    {
        CameraZoomHandler();
        CameraMoveHandler();
    }

    public void CameraMoveHandler()
    {
        // Mouse Drag
        if (Input.GetMouseButtonDown(2))
        {
            dragOrigin = gameCamera.ScreenToWorldPoint(Input.mousePosition);
            // While the button is held, each frame's ScreenToWorldPoint comparison starts from the
            // origin stored here.
            return;
        }

        // Move Camera on Drag
        if (Input.GetMouseButton(2))
        {
            Vector3 difference = dragOrigin - gameCamera.ScreenToWorldPoint(Input.mousePosition);
            // Shifting by origin minus current point moves the camera opposite to the cursor, so
            // the scene appears to follow the drag.
            gameCamera.transform.position += difference;
        }
    }

    /// <summary>
    /// Zooms on ScrollWheel.
    /// </summary>
    public void CameraZoomHandler()
    {
        if (gameCamera.orthographic)
        {
            // ScrollWheel Down
            if (Input.GetAxis("Mouse ScrollWheel") < 0.0f)
            {
                // Scrolling down enlarges the view; for example, size 5 with zoomSpeed 1 becomes
                // 6.
                gameCamera.orthographicSize += zoomSpeed;
            }

            // ScrollWheel Up
            if (Input.GetAxis("Mouse ScrollWheel") > 0.0f)
            {
                gameCamera.orthographicSize -= zoomSpeed;
            }

            // Clamp Orthographic Size
            gameCamera.orthographicSize = Mathf.Clamp(gameCamera.orthographicSize, orthographicSizeMin, orthographicSizeMax);
        }
        else
        { 
            if (Input.GetAxis("Mouse ScrollWheel") < 0.0f)
            {
                gameCamera.fieldOfView += zoomSpeed;
            }
            if (Input.GetAxis("Mouse ScrollWheel") > 0.0f)
            {
                gameCamera.fieldOfView -= zoomSpeed;
            }

            // Clamp Field Of View
            gameCamera.fieldOfView = Mathf.Clamp(gameCamera.fieldOfView, fovMin, fovMax);
        }

    }
    public void MoveCamera(Vector3 inputVector)
    {
        // Rotating about Y turns input (1,0,0) into about (0.87,0,-0.5).
        Vector3 cameraOrientation = Quaternion.Euler(0, 30, 0) * inputVector;
        gameCamera.transform.position += cameraOrientation * Time.deltaTime * movementSpeed;
    }
}
