/*
 * Boss shot that damages and deactivates on hitting the player, or spawns a small pooled explosion
 * and deactivates on hitting a Plane-tagged collider.
 */
using UnityEngine;

public class EnemyBlasterBoss : MonoBehaviour
{
    public int damage;
    public GameObject explosionParticle;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // No explosion plays on the player branch; only the Plane branch calls Explode.
            other.GetComponent<PlayerLive>().TakeDamage(damage);
            this.gameObject.SetActive(false);
        }

        if (other.CompareTag("Plane"))
        {
            Explode();
            this.gameObject.SetActive(false);
        }
    }

    void Explode()
    {
        PoolManager.ObjectInstance particle = PoolManager.instance.ReuseObject(explosionParticle, transform.position, transform.rotation);
        particle.gameObject.transform.localScale = new Vector3(0.08f, 0.08f, 0.08f);
        particle.SetParent(transform);
        particle.SetParent(null);
    }
}
