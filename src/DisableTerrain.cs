/*
 * Disable swaps the active boundary, turning off the terrain boundary and turning on the boss
 * boundary.
 */
using UnityEngine;

public class DisableTerrain : MonoBehaviour
{
    public GameObject boundaryTerrain;
    public GameObject boundaryTerrainBoss;

    public float timeToDisable;

    public void Disable()
    {
        boundaryTerrain.SetActive(false);
        boundaryTerrainBoss.SetActive(true);
    }
}
