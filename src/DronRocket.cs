/*
 * Fires one pooled rocket from the spawn point only while an active EnemyRocket-tagged object
 * exists, using a nearest-object search as that check.
 */
using UnityEngine;

public class DronRocket : MonoBehaviour
{
    GameObject target;
    public GameObject rocket;
    public Transform spawn;


    public void CheckRocketEnemyAndLaunch()
    {
        GetTarget();

        if (target != null)
        { 
          // The found target is not passed to the spawned rocket; it only decides whether to fire.
          PoolManager.instance.ReuseObject(rocket, spawn.position, spawn.rotation);
        }
    }

    void GetTarget()
    {
        GameObject[] gos;
        GameObject closest = null;
        float distance = 9999999f;
        Vector3 position = transform.position;
        gos = GameObject.FindGameObjectsWithTag("EnemyRocket");
        foreach (GameObject go in gos)
        {
            Vector3 diff = go.transform.position - position;
            float curDistance = diff.magnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }

        target = closest;
    }
}
