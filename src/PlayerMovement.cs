using UnityEngine;

/// <summary>
/// Moves the ship on the x/z plane with the arrow keys.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public float speed = 10f;

    void Update()
    {
        Vector3 direction = Vector3.zero;
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            direction.x -= 1;
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            direction.x += 1;
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            direction.z += 1;
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            direction.z -= 1;
        }
        transform.position += direction * speed * Time.deltaTime;
    }
}
