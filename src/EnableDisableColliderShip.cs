/*
 * Keeps a ship untouchable and its health bar hidden for timeActiveColliders seconds after Start,
 * then turns both on. Only BoxColliders on this same object are toggled, and the bar is the parent
 * of the first Slider found among its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableDisableColliderShip : MonoBehaviour
{
    BoxCollider[] colliders;

    Slider slider;
    
    public float timeActiveColliders;
    // Start is called before the first frame update
    void Start()
    {
        colliders = GetComponents<BoxCollider>();
        slider = GetComponentInChildren<Slider>();
        DisableCollidersAndBarLive();
        Invoke("EnableCollidersAndBarLive", timeActiveColliders);
    }

    void EnableCollidersAndBarLive()
    {
        slider.transform.parent.gameObject.SetActive(true);
        foreach(BoxCollider collider in colliders)
        {
            collider.enabled = true;
        }
    }

    void DisableCollidersAndBarLive()
    {
        slider.transform.parent.gameObject.SetActive(false);
        foreach (BoxCollider collider in colliders)
        {
            collider.enabled = false;
        }
    }

}
