using UnityEngine;

/// <summary>
/// The ship's homing rocket: flies forward and steers toward the nearest active enemy, picking a
/// new one when its target goes inactive. Hits and trail work as in Rocket.
/// </summary>
public class HomingRocket : MonoBehaviour
{
    GameObject target;
    public int damage;
    public float speedRocket = 15f;
    float turn = 5f;
    Rigidbody rocketRigidbody;
    public GameObject trail;
    public GameObject explosion;

    void Awake()
    {
        rocketRigidbody = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        GetTarget();

        GameObject tr = Instantiate(trail, transform.position, trail.transform.rotation) as GameObject;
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

    void FixedUpdate()
    {
        MoveForward();
        if (target == null || !target.activeInHierarchy)
        {
            GetTarget();
        }
        // With no enemy left the rocket keeps its heading.
        if (target != null)
        {
            RotateToTarget();
        }
    }

    void MoveForward()
    {
        rocketRigidbody.velocity = transform.forward * speedRocket;
    }

    void RotateToTarget()
    {
        Quaternion rotGoal = Quaternion.LookRotation(target.transform.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotGoal, Time.deltaTime * turn);
    }

    /// <summary>
    /// Nearest active object tagged Enemy, or null when there is none.
    /// </summary>
    void GetTarget()
    {
        GameObject closest = null;
        float distance = 9999999f;
        Vector3 position = transform.position;
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            float curDistance = (go.transform.position - position).magnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }
        target = closest;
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

    public void Explode()
    {
        PoolManager.instance.ReuseObject(explosion, transform.position, transform.rotation);
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // A pooled rocket starts from rest and looks for a fresh target on its next launch.
        rocketRigidbody.velocity = Vector3.zero;
        target = null;
    }
}
