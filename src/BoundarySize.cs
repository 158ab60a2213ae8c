/*
 * Scales this boundary's width to the main camera's aspect ratio at startup, giving narrower
 * screens a smaller x.
 */
using UnityEngine;

public class BoundarySize : MonoBehaviour
{
    Camera cam;
    float aspect;

    void Awake()
    {
        cam = Camera.main;
        Debug.Log(cam.aspect);
        aspect = cam.aspect;
        // Example: aspect 0.6 fails the 0.5625 test and lands in the 2:3 branch, giving width
        // 17.5; height 5 and depth 24 stay fixed.
        if (aspect <= 0.5f) {
            this.transform.localScale = new Vector3(13,5,24);
        } else if (aspect <= 0.5625f) { //9:16
            this.transform.localScale = new Vector3(15,5,24);
        } else if (aspect <= 0.666667f) { //2:3
            this.transform.localScale = new Vector3(17.5f,5,24);
        } else {
            this.transform.localScale = new Vector3(20,5,24);
        }
        this.transform.position = new Vector3(0,0,7);
    }
}
