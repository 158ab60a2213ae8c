/*
 * Deactivates its own object in the first physics step where its world z is below -69.
 */
using UnityEngine;

public class DisableFloraDetails : MonoBehaviour
{
    void FixedUpdate()
    {
        if (transform.position.z < -69)
        {
            Deshabilitar();
        }
    }

    void Deshabilitar()
    {
        gameObject.SetActive(false);
    }
}
