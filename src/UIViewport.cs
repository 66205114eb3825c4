/*
 * Each frame, and also in edit mode, fits this camera's viewport to the screen area between two
 * world-space marker transforms as seen by a source camera.
 */
using UnityEngine;

/// <summary>
/// Viewport camera controller script.
/// </summary>
[RequireComponent(typeof(UnityEngine.Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start ()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen points are divided by the screen size. The rect starts at the bottom-right y
            // because screen y grows upward. On a 1000x800 screen with tl (100,700) and br
            // (500,300), the rect is (0.1, 0.375, 0.4, 0.5) and size is fullSize times 0.5.
            Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x-tl.x) / Screen.width, (tl.y-br.y) / Screen.height);
            float size = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
