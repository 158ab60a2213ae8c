/*
 * Works like the regular terrain boundary, but the first centered module to arrive requests the
 * boss module, and after that no terrain triggers further generation. Other colliders have their
 * StageModule disabled and their rigidbody stopped.
 */
using UnityEngine;

public class BoundaryTerrainBoss : MonoBehaviour
{
    /// <summary>
    /// Set once the boss module is requested and never reset.
    /// </summary>
    bool activeBossModule = false; 

    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Terrain")) {
            if (!activeBossModule && other.GetComponent<StageModule>())
            {
                Debug.Log("activeBossModule true");
                if (other.transform.position.x == 0) {
                    Debug.Log("Tboss0");
                    other.GetComponent<StageModule>().GenerarBossModule(3,0);
                    activeBossModule = true; 
                }
                // Off-center modules keep requesting normal modules until the boss module has been
                // requested.
                if (other.transform.position.x != 0) {
                    Debug.Log("Tboss1");
                    other.GetComponent<StageModule>().Generar(2);
                }
            }
            other.gameObject.SetActive(false);
        } else {
            other.GetComponent<StageModule>().enabled = false;
            other.GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
        }
    }
}
