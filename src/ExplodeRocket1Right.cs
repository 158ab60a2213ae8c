/*
 * Mirrors the left-hand variant: it bursts on touching a Player- or Plane-tagged collider, dealing
 * 1 damage only to the player. It spawns a pooled explosion effect and one secondary rocket, then
 * deactivates itself.
 */
using UnityEngine;

public class ExplodeRocket1Right : MonoBehaviour
{
    public GameObject explosionParticle;
    public GameObject rocket;
    public float speedSecundaryRocket;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerLive>().TakeDamage(1);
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
        // The yaw here is -90° instead of +90°, so the secondary rocket leaves on the opposite
        // side, 0.7 units along world z, with its velocity set once.
        var rockettInstance = PoolManager.instance.ReuseObject(rocket, transform.position + new Vector3(0, 0, 0.7f), rocket.transform.rotation * Quaternion.Euler(new Vector3(0f, -90f, 0f)));
        rockettInstance.gameObject.GetComponent<Rigidbody>().velocity = rockettInstance.gameObject.transform.forward * speedSecundaryRocket;
    }
}
