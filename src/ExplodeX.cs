/*
 * Bursts a projectile on touching a Player- or Plane-tagged collider. The player takes
 * damageSecundary, a pooled explosion effect is left at the scene root, and four pooled blasters
 * are fired outward before this object deactivates. Each blaster's damage is overwritten with
 * damageSecundary, so the burst and its fragments hurt the same amount.
 */
using UnityEngine;

public class ExplodeX : MonoBehaviour
{
    public int damageSecundary;
    public int speedBlasterSecundary;
    public GameObject explosionParticle;
    public GameObject blaster;


    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The player collider's object must carry PlayerLive, or GetComponent returns null and
            // this call throws.
            other.GetComponent<PlayerLive>().TakeDamage(damageSecundary);
            Explode();
            RadiusBlasters();
            gameObject.SetActive(false);
        }

        if (other.CompareTag("Plane"))
        {
            Explode();
            RadiusBlasters();
            gameObject.SetActive(false);
        }
    }
    void Explode()
    {
        var ExplosionParticleInstance = PoolManager.instance.ReuseObject(explosionParticle, transform.position, transform.rotation);
        ExplosionParticleInstance.gameObject.transform.localScale = new Vector3(0.08f, 0.08f, 0.08f);
        // Parenting and then unparenting leaves the effect at the scene root, apart from this
        // object when it deactivates.
        ExplosionParticleInstance.SetParent(transform);
        ExplosionParticleInstance.SetParent(null);
    }

    private void RadiusBlasters()
    {
        
        //1
        var blasterInstanceLeftTop = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(0, 0, 0.7f), blaster.transform.rotation * Quaternion.Euler(new Vector3(-45, 90f, -90f)));
        // speedBlasterSecundary is an int, widened to float here; the velocity is set once at
        // spawn.
        blasterInstanceLeftTop.gameObject.GetComponent<Rigidbody>().velocity = blasterInstanceLeftTop.gameObject.transform.forward * speedBlasterSecundary;
        // The blaster prefab must carry EnemyBlaster; its damage is replaced on every reuse.
        blasterInstanceLeftTop.gameObject.GetComponent<EnemyBlaster>().damage = damageSecundary;

        //2
        var blasterInstanceLeftBotton = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(0, 0, 0.7f), blaster.transform.rotation * Quaternion.Euler(new Vector3(-45, -90f, 0f)));
        blasterInstanceLeftBotton.gameObject.GetComponent<Rigidbody>().velocity = blasterInstanceLeftBotton.gameObject.transform.forward * speedBlasterSecundary;
        blasterInstanceLeftBotton.gameObject.GetComponent<EnemyBlaster>().damage = damageSecundary;

        //3
        var blasterInstanceRightTop = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(0, 0, 0.7f), blaster.transform.rotation * Quaternion.Euler(new Vector3(45, 90f, -90f)));
        blasterInstanceRightTop.gameObject.GetComponent<Rigidbody>().velocity = blasterInstanceRightTop.gameObject.transform.forward * speedBlasterSecundary;
        blasterInstanceRightTop.gameObject.GetComponent<EnemyBlaster>().damage = damageSecundary;

        //4
        var blasterInstanceRightBotton = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(0, 0, 0.7f), blaster.transform.rotation * Quaternion.Euler(new Vector3(45, -90f, 0f)));
        blasterInstanceRightBotton.gameObject.GetComponent<Rigidbody>().velocity = blasterInstanceRightBotton.gameObject.transform.forward * speedBlasterSecundary;
        blasterInstanceRightBotton.gameObject.GetComponent<EnemyBlaster>().damage = damageSecundary;

    }
}
