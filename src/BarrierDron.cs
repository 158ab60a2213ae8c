/*
 * Deactivates every enemy attack or enemy rocket that enters this trigger.
 */
using UnityEngine;

public class BarrierDron : MonoBehaviour
{
    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("EnemyAttack") || other.CompareTag("EnemyRocket")) {
            other.gameObject.SetActive(false);
        }
    }
}
