using UnityEngine;

public class RotateAround : MonoBehaviour
{
    public Transform objectRotate;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Orbits the target at 200 degrees per second around world up, independent of frame rate.
        transform.RotateAround(objectRotate.transform.position, Vector3.up, 200 * Time.deltaTime);
    }
}
