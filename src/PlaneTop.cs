/*
 * Shows the top plane and hides the front one on wake; ChangeFront swaps them.
 */
using UnityEngine;

public class PlaneTop : MonoBehaviour
{
    public GameObject planeTop;
    public GameObject planeFront;

    private void Awake()
    {
        planeTop.SetActive(true);
        planeFront.SetActive(false);
    }

    public void ChangeFront()
    {
        planeTop.SetActive(false);
        planeFront.SetActive(true);
    }
}
