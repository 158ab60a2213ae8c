/*
 * Bursts a projectile on touching a Player- or Plane-tagged collider, dealing 1 damage in the
 * player case. It leaves a pooled explosion effect at the scene root and releases two homing
 * rockets before deactivating itself.
 */
using UnityEngine;

public class ExplodeXRocket : MonoBehaviour
{
    public GameObject explosionParticle;
    public GameObject rocketHomming;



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
        ExplosionParticleInstance.SetParent(transform);
        ExplosionParticleInstance.SetParent(null);
    }

    private void RadiusBlasters()
    {

        //1
        var rocketInstanceTop = PoolManager.instance.ReuseObject(rocketHomming, transform.position + new Vector3(0, 0, 0.7f), rocketHomming.transform.rotation * Quaternion.Euler(new Vector3(-90, 0f, 0f)));
        // EnemyHomingRocket reads speedRocket and distanceStopRotate every physics step, and its
        // OnDisable does not reset them. These values therefore stay on the pooled instance when
        // it is reused.
        rocketInstanceTop.gameObject.GetComponent<EnemyHomingRocket>().speedRocket = 5;
        rocketInstanceTop.gameObject.GetComponent<EnemyHomingRocket>().distanceStopRotate = 2.5f;

        //2
        var rocketInstanceBottom = PoolManager.instance.ReuseObject(rocketHomming, transform.position + new Vector3(0, 0, 0.7f), rocketHomming.transform.rotation * Quaternion.Euler(new Vector3(90f, 0f, 0f)));
        rocketInstanceBottom.gameObject.GetComponent<EnemyHomingRocket>().speedRocket = 5;
        rocketInstanceBottom.gameObject.GetComponent<EnemyHomingRocket>().distanceStopRotate = 2.5f;



    }
}
