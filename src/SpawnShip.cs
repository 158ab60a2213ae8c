using UnityEngine;

/// <summary>
/// One slot of a FormationSpawn: places its enemy from the pool at the slot's position and
/// rotation.
/// </summary>
public class SpawnShip : MonoBehaviour
{
    public GameObject enemy;

    public void SpawnEnemy()
    {
        PoolManager.instance.ReuseObject(enemy, transform.position, transform.rotation);
    }
}
