/*
 * Recycles terrain modules that reach this trigger: each asks its StageModule to generate another
 * module and is then deactivated.
 */
using UnityEngine;

public class BoundaryTerrain : MonoBehaviour
{
    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Terrain")) {
            var prefModule = 2;
            // Modules centered at x 0 request 3, all others 2.
            if (other.transform.position.x == 0) {
                prefModule = 3;
            }
            if (other.GetComponent<StageModule>()) {
                other.GetComponent<StageModule>().Generar(prefModule);
            }
            other.gameObject.SetActive(false);
        }
    }
}
