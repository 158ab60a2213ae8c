using UnityEngine;

/// <summary>
/// Projectile that deactivates itself on the first enemy or boss part it damages.
/// </summary>
public class Blaster : MonoBehaviour
{
    public int damage;

    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Enemy")) {
            var prefEnemy = other.gameObject;
            // Layers 14 and 16 are skipped even if tagged Enemy; the checks below handle them, so
            // one shot never hits twice.
            if (prefEnemy.layer != 14 && prefEnemy.layer != 16) {
                other.GetComponent<EnemyLive>().TakeDamage(damage);
                this.gameObject.SetActive(false);
            }
        }
        // The layer checks apply without the Enemy tag.
        if (other.gameObject.layer == 14) { // is boss layer
            var prefEnemy = other.gameObject;
            if (prefEnemy.GetComponent<EnemyLive>()) { //if i dont find the script in the  prefab of boss, include in one child and search in the parent
                prefEnemy.GetComponent<EnemyLive>().TakeDamage(damage);
            } else {
                // A boss's EnemyLive may sit on the parent instead.
                prefEnemy.transform.parent.GetComponent<EnemyLive>().TakeDamage(damage);
            }
            this.gameObject.SetActive(false);
        }
        if (other.gameObject.layer == 16) { //name boss61LastPhase
            var prefEnemy = other.gameObject;
            prefEnemy.GetComponent<MiniBoss61LivePart>().TakeDamage(damage);
            this.gameObject.SetActive(false);
        }
    }
}
