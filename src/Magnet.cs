/*
 * Each frame, if the level is above zero, it moves every Coin- or Bill-tagged object within reach
 * toward the ship by at most speed times the frame time. The level comes from PlayerStats.Instance
 * in Start, and UpLvlMagnet raises it by one.
 */
using UnityEngine;

/// <summary>
/// Pulls coins and bills toward the ship. The reach is magnetLvl times radiusStep, so level 0
/// pulls nothing.
/// </summary>
public class Magnet : MonoBehaviour
{
    public float radiusStep = 2f;
    public float speed = 10f;

    [HideInInspector]
    public int magnetLvl;

    void Start()
    {
        magnetLvl = PlayerStats.Instance.magnetLvl;
    }

    public void UpLvlMagnet()
    {
        magnetLvl++;
    }

    void Update()
    {
        if (magnetLvl <= 0)
        {
            return;
        }
        // For example, level 2 with radiusStep 2 gives a reach of 4 units.
        float radius = magnetLvl * radiusStep;
        Pull(GameObject.FindGameObjectsWithTag("Coin"), radius);
        Pull(GameObject.FindGameObjectsWithTag("Bill"), radius);
    }

    void Pull(GameObject[] items, float radius)
    {
        foreach (GameObject item in items)
        {
            if (Vector3.Distance(item.transform.position, transform.position) <= radius)
            {
                // MoveTowards never overshoots, so an item stops at the ship's position.
                item.transform.position = Vector3.MoveTowards(item.transform.position, transform.position, speed * Time.deltaTime);
            }
        }
    }
}
