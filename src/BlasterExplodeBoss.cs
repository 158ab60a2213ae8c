/*
 * Makes a boss shot burst on contact. Touching the player deals damageSecundary, and touching a
 * Plane-tagged collider deals none. Either way the shot spawns a pooled explosion, fans out eight
 * pooled blasters and then deactivates itself. Explode and RadiusBlasters both read this object's
 * position and rotation, so they run before SetActive(false) ends the shot. Every spawned blaster
 * takes its speed and damage from the two public ints.
 */
using UnityEngine;

public class BlasterExplodeBoss : MonoBehaviour
{
    /// <summary>
    /// Damage dealt both by the direct hit on the player and by each of the eight spawned blasters.
    /// </summary>
    public int damageSecundary;
    /// <summary>
    /// Integer speed in units per second. Forward is unit length, so a value of 12 gives each
    /// blaster a velocity of magnitude 12.
    /// </summary>
    public int speedBlasterSecundary;
    public GameObject explosionParticle;
    public GameObject blaster;

    private void OnTriggerEnter(Collider other)
    {
        // Any other tag leaves the shot flying. The two tag checks are independent, and a collider
        // can match only one of them.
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
        // The pooled effect gets this fixed small scale on every reuse, overriding any scale left
        // from earlier use.
        particle.gameObject.transform.localScale = new Vector3(0.08f, 0.08f, 0.08f);
        particle.SetParent(transform);
        particle.SetParent(null);
    }

    void RadiusBlasters()
    {
        // All eight blasters spawn at the same world-space point, 0.7 units along +z from the
        // shot, and that offset does not turn with the shot. Only the Euler offset on the prefab's
        // rotation differs: pitch ±90, yaw ±90, and four diagonals at pitch ±45 combined with yaw
        // ±90.
        PoolManager.ObjectInstance blaster1 = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(0, 0, 0.7f), blaster.transform.rotation * Quaternion.Euler(new Vector3(-90, 0, 0)));
        // Velocity is read from the reused object's forward after the pool call, so the direction
        // follows the rotation passed to ReuseObject. The prefab needs a Rigidbody and an
        // EnemyBlaster for these lookups.
        blaster1.gameObject.GetComponent<Rigidbody>().velocity = blaster1.gameObject.transform.forward * speedBlasterSecundary;
        blaster1.gameObject.GetComponent<EnemyBlaster>().damage = damageSecundary;
        PoolManager.ObjectInstance blaster2 = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(0, 0, 0.7f), blaster.transform.rotation *  Quaternion.Euler(new Vector3(90, 0, 0)));
        blaster2.gameObject.GetComponent<Rigidbody>().velocity = blaster2.gameObject.transform.forward * speedBlasterSecundary;
        blaster2.gameObject.GetComponent<EnemyBlaster>().damage = damageSecundary;
        PoolManager.ObjectInstance blaster3a = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(0, 0, 0.7f), blaster.transform.rotation *   Quaternion.Euler(new Vector3(0, 90, 0)));
        blaster3a.gameObject.GetComponent<Rigidbody>().velocity = blaster3a.gameObject.transform.forward * speedBlasterSecundary;
        blaster3a.gameObject.GetComponent<EnemyBlaster>().damage = damageSecundary;
        PoolManager.ObjectInstance blaster3d = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(0, 0, 0.7f), blaster.transform.rotation *   Quaternion.Euler(new Vector3(0, -90, 0)));
        blaster3d.gameObject.GetComponent<Rigidbody>().velocity = blaster3d.gameObject.transform.forward * speedBlasterSecundary;
        blaster3d.gameObject.GetComponent<EnemyBlaster>().damage = damageSecundary;
        PoolManager.ObjectInstance blaster1b = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(0, 0, 0.7f), blaster.transform.rotation *  Quaternion.Euler(new Vector3(-45, 90, -90)));
        blaster1b.gameObject.GetComponent<Rigidbody>().velocity = blaster1b.gameObject.transform.forward * speedBlasterSecundary;
        blaster1b.gameObject.GetComponent<EnemyBlaster>().damage = damageSecundary;
        PoolManager.ObjectInstance blaster1c = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(0, 0, 0.7f), blaster.transform.rotation *  Quaternion.Euler(new Vector3(-45, -90, 0)));
        blaster1c.gameObject.GetComponent<Rigidbody>().velocity = blaster1c.gameObject.transform.forward * speedBlasterSecundary;
        blaster1c.gameObject.GetComponent<EnemyBlaster>().damage = damageSecundary;
        PoolManager.ObjectInstance blaster1d = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(0, 0, 0.7f), blaster.transform.rotation *  Quaternion.Euler(new Vector3(45, 90, -90)));
        blaster1d.gameObject.GetComponent<Rigidbody>().velocity = blaster1d.gameObject.transform.forward * speedBlasterSecundary;
        blaster1d.gameObject.GetComponent<EnemyBlaster>().damage = damageSecundary;
        PoolManager.ObjectInstance blaster1e = PoolManager.instance.ReuseObject(blaster, transform.position + new Vector3(0, 0, 0.7f), blaster.transform.rotation *  Quaternion.Euler(new Vector3(45, -90, 0)));
        blaster1e.gameObject.GetComponent<Rigidbody>().velocity = blaster1e.gameObject.transform.forward * speedBlasterSecundary;
        blaster1e.gameObject.GetComponent<EnemyBlaster>().damage = damageSecundary;

    }
}
