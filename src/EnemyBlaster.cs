/*
 * Enemy shot that damages the player on contact and deactivates; other colliders leave it flying.
 */
using UnityEngine;

public class EnemyBlaster : MonoBehaviour
{
    public int damage;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerLive>().TakeDamage(damage);
            this.gameObject.SetActive(false);
        }

    }
}
