/*
 * Keeps four wall objects just outside the camera's visible rectangle at the ground's depth.
 * UpdateConstraints projects the lower-left and upper-right viewport corners onto the ground
 * plane, then pushes west and south past the first and east and north past the second; walls move
 * only when it is called.
 */
using UnityEngine;
public class ConstraintsManager : MonoBehaviour {
    public GameObject groundGO;
    public GameObject west;
    public GameObject east;
    public GameObject north;
    public GameObject south;
    public BoxCollider front;
    public BoxCollider back;

    // Use this for initialization
    void Start () {
    }

    public void UpdateConstraints(Camera renderCamera) {
        // Viewport z is a distance in front of the camera, so the ground-to-camera z gap lands
        // both corners in the ground's plane.
        Vector3 bottomLeft = renderCamera.ViewportToWorldPoint(new Vector3(0,0,groundGO.transform.position.z-renderCamera.transform.position.z));
        Vector3 topRight = renderCamera.ViewportToWorldPoint(new Vector3(1,1, groundGO.transform.position.z-renderCamera.transform.position.z));

        Vector3 worldPos = west.transform.position;
        // Scale over 2.2 rather than 2 leaves each wall slightly inside the view: a wall 1 unit
        // wide sits 0.45 beyond the edge.
        worldPos.x = bottomLeft.x - west.transform.localScale.x/2.2f;
        west.transform.position = worldPos;

        worldPos = east.transform.position;
        worldPos.x = topRight.x + east.transform.localScale.x/2.2f;
        east.transform.position = worldPos;

        worldPos = south.transform.position;
        worldPos.y = bottomLeft.y - south.transform.localScale.y/2.2f;
        south.transform.position = worldPos;

        worldPos = north.transform.position;
        worldPos.y = topRight.y + north.transform.localScale.y/2.2f;
        north.transform.position = worldPos;
    }
}
