using UnityEngine;

/// <summary>
/// Starting weapon and ability levels of a ship prefab. Weapons, PlayerLive and Magnet read them
/// from the ship in the level; CharacterSelection reads them from the prefab itself.
/// </summary>
public class PlayerStats : MonoBehaviour
{
    public static PlayerStats Instance;

    public int blasterLvl;
    public int rocketLvl;
    public int beamLvl;
    public int dronLvl;
    public int magnetLvl;
    public bool shield;

    /// <summary>
    /// Drone prefab this ship launches; Weapons pools it.
    /// </summary>
    public GameObject dron;

    void Awake()
    {
        // Only one ship is spawned in a level, so this is that ship.
        Instance = this;
    }
}
