using UnityEngine;

///
/// This script lets the camera it's attached to project itself in exactly the right position
/// so that it can conveniently show a world-space portion of the scene, exactly like a UIPanel would.
/// Handy in those situations when the player is supposed to see something through an aperture, a window, etc.
///
/// This script works in two modes:
///  1) You specify the source camera and the two corners, top-left (0,0) and bottom-right (1,1), and it does the rest.
///  2) You specify the two corner transforms directly.
///

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;			// World space camera used to render the scene
    public Transform topLeft;			// World position of the upper left corner
    public Transform bottomRight;		// World position of the bottom right corner
    public float fullSize = 1f;			// Size of the viewport if it was at (0, 0)-(1, 1) in local coordinates

    Camera mCam;

    void Start()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
            Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
            float size = fullSize * rect.height;
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
