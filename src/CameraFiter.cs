using UnityEngine;

public class CameraFiter : MonoBehaviour
{
    /// <summary>
    /// Sets the orthographic size at once so that the camera's view is width wide. Platform.Start
    /// and Player.Start read the size right after.
    /// </summary>
    public void DOFit(float width)
    {
        Camera cam = GetComponent<Camera>();
        cam.orthographicSize = width / cam.aspect / 2f;
    }
}
