using UnityEngine;

/// <summary>
/// The ship's straight rocket: flies along its forward axis, carries a trail, damages the first
/// enemy or boss part it touches and returns to the pool as an explosion.
/// </summary>
public class Rocket : MonoBehaviour
{
    public int damage;
    public float speedRocket = 15f;
    public GameObject trail;
    public GameObject explosion;

    protected Rigidbody rocketRigidbody;

    void Awake()
    {
        rocketRigidbody = GetComponent<Rigidbody>();
    }

    protected virtual void OnEnable()
    {
        GameObject tr = Instantiate(trail, transform.position, trail.transform.rotation);
        tr.transform.SetParent(transform);
        tr.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
    }

    void Start()
    {
        // OnEnable already attached a trail when the pool created this rocket, so Start removes
        // that one; the trail of the current launch stays.
        Transform trailChild = transform.Find(trail.name + "(Clone)");
        Destroy(trailChild.gameObject);
    }

    protected virtual void FixedUpdate()
    {
        // Weapons launches the rocket without a velocity, so it keeps its own speed.
        rocketRigidbody.velocity = transform.forward * speedRocket;
    }

    /// <summary>
    /// Same hit rules as Blaster: tagged enemies outside layers 14 and 16, boss layer 14 with
    /// EnemyLive on the object or its parent, and MiniBoss61 parts on layer 16.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            var prefEnemy = other.gameObject;
            if (prefEnemy.layer != 14 && prefEnemy.layer != 16)
            {
                other.GetComponent<EnemyLive>().TakeDamage(damage);
                Hit();
            }
        }
        if (other.gameObject.layer == 14)
        {
            var prefEnemy = other.gameObject;
            if (prefEnemy.GetComponent<EnemyLive>())
            {
                prefEnemy.GetComponent<EnemyLive>().TakeDamage(damage);
            }
            else
            {
                prefEnemy.transform.parent.GetComponent<EnemyLive>().TakeDamage(damage);
            }
            Hit();
        }
        if (other.gameObject.layer == 16)
        {
            other.gameObject.GetComponent<MiniBoss61LivePart>().TakeDamage(damage);
            Hit();
        }
    }

    void Hit()
    {
        DetachTrail();
        Explode();
    }

    /// <summary>
    /// Unparents the trail so it stays visible for one second after the rocket is deactivated.
    /// A rocket whose trail is already detached (hit, then leaving the boundary) has none left.
    /// </summary>
    public void DetachTrail()
    {
        Transform trailChild = transform.Find(trail.name + "(Clone)");
        if (trailChild != null)
        {
            trailChild.SetParent(null);
            Destroy(trailChild.gameObject, 1f);
        }
    }

    /// <summary>
    /// The explosion prefab must have a pool (PoolObjects.particles), as for the enemy rockets.
    /// </summary>
    public void Explode()
    {
        PoolManager.instance.ReuseObject(explosion, transform.position, transform.rotation);
        gameObject.SetActive(false);
    }

    protected virtual void OnDisable()
    {
        rocketRigidbody.velocity = Vector3.zero;
    }
}
