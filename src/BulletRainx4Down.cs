/*
 * Bursts a boss shot into four rockets when it touches the player or a Plane-tagged collider,
 * dealing damageSecundary on the player branch only. Explode spawns a small pooled effect at the
 * shot. RadiusBlasters then places four pooled rockets in a row and gives each one speed and
 * damage, after which the shot is deactivated. All four rockets use a +90 degree pitch on the
 * prefab's rotation.
 */
using UnityEngine;

public class BulletRainx4Down : MonoBehaviour
{
    public int damageSecundary;
    public int speedBlasterSecundary;
    public GameObject explosionParticle;
    public GameObject blaster;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerLive>().TakeDamage(damageSecundary);
            Explode();
            RadiusBlasters();
            this.gameObject.SetActive(false);
        }

        if (other.CompareTag("Plane"))
        {
            Explode();
            RadiusBlasters();
            this.gameObject.SetActive(false);
        }
    }

    void Explode()
    {
        PoolManager.ObjectInstance particle = PoolManager.instance.ReuseObject(explosionParticle, transform.position, transform.rotation);
        // Scale is set on every reuse, so a pooled effect never keeps a size from its earlier use.
        particle.gameObject.transform.localScale = new Vector3(0.08f, 0.08f, 0.08f);
        particle.SetParent(transform);
        particle.SetParent(null);
    }

    void RadiusBlasters()
    {
        // Four rockets sit in a row at x offsets -1, -0.3, 0.3 and 1, with z +0.7 in world space.
        // Only x changes and all share one rotation, so they fly in parallel.
        PoolManager.ObjectInstance rocket1 = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(-1, 0, 0.7f),  blaster.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        rocket1.gameObject.GetComponent<Rigidbody>().velocity = rocket1.gameObject.transform.forward * speedBlasterSecundary;
        // Damage is written onto EnemyRocket, so the prefab in blaster needs that component as
        // well as a Rigidbody.
        rocket1.gameObject.GetComponent<EnemyRocket>().damage = damageSecundary;
        PoolManager.ObjectInstance rocket2 = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(-0.3f, 0, 0.7f), blaster.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        rocket2.gameObject.GetComponent<Rigidbody>().velocity = rocket2.gameObject.transform.forward * speedBlasterSecundary;
        rocket2.gameObject.GetComponent<EnemyRocket>().damage = damageSecundary;    
        PoolManager.ObjectInstance rocket3 = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(0.3f, 0, 0.7f),  blaster.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        rocket3.gameObject.GetComponent<Rigidbody>().velocity = rocket3.gameObject.transform.forward * speedBlasterSecundary;
        rocket3.gameObject.GetComponent<EnemyRocket>().damage = damageSecundary;    
        PoolManager.ObjectInstance rocket4 = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(1, 0, 0.7f), blaster.transform.rotation * Quaternion.Euler(new Vector3(90, 0, 0)));
        rocket4.gameObject.GetComponent<Rigidbody>().velocity = rocket4.gameObject.transform.forward * speedBlasterSecundary;
        rocket4.gameObject.GetComponent<EnemyRocket>().damage = damageSecundary;
    }
}
