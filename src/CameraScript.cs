/*
 * Every frame, sets the attached camera's orthographic size to 0.75 divided by its aspect, which
 * keeps the visible width at 1.5 world units.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
    private const float kOrthoOneSize = 0.75f;

    void Start () {
    }
	
    void Update () {
        ComputeOrthoSizeForVerticalClipping();
    }

    private void ComputeOrthoSizeForVerticalClipping() {
        float ratio = GetComponent<Camera>().aspect;
        GetComponent<Camera>().orthographicSize = kOrthoOneSize / ratio;
    }
}
