/*
 * Drives a pooled interceptor that flies along its own forward at speedRocket and steers toward
 * the nearest active EnemyRocket-tagged object. A target is first sought 0.2 s after enabling and
 * again whenever the current one goes inactive; trigger contact explodes both rockets. OnDisable
 * resets velocity, target and turn rate for the next pooled use.
 */
using UnityEngine;

public class DronAttackRocket : MonoBehaviour
{
    public GameObject target;
    Rigidbody rocketRigidbody;
    bool invoke;
    Vector3 vectorDistance;
    public float speedRocket = 20f;
    float turn = 5f;


    void Awake()
    {
        rocketRigidbody = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        invoke = true;

    }

    void FixedUpdate()
    {
        // The flag schedules the delayed search once per enable; until it runs, target is null and
        // the rocket flies straight.
        if (invoke)
        {
            invoke = false;
            Invoke("GetTarget", .2f);
        }        
        //Direction foward
        MoveForward();

        if (target != null)
        {
            if (target.activeSelf)
            {
                // In FixedUpdate, Time.deltaTime is the fixed step: with 0.02 s and turn 5 each
                // step covers 10% of the remaining angle; closer than 2 units turn becomes 20, or
                // 40% per step, until disabled.
                RotateToTarget();

                vectorDistance = target.transform.position - transform.position;
                float distanceVector = vectorDistance.magnitude;

                if (distanceVector < 2)
                {
                    turn = 20;
                }
            }

            if (!target.activeSelf)
            {
                // If no tagged rocket remains, target becomes null and no further search happens
                // this enable.
                GetTarget();
            }          
            
        }

    }

    void MoveForward()
    {
        rocketRigidbody.velocity = transform.forward * speedRocket;
    }

    void RotateToTarget()
    {
        Quaternion targetRotation = Quaternion.LookRotation(target.transform.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * turn);
    }

    void GetTarget()
    {
        GameObject[] gos;
        GameObject closest = null;
        float distance = 9999999f;
        Vector3 position = transform.position;
        gos = GameObject.FindGameObjectsWithTag("EnemyRocket");
        foreach (GameObject go in gos)
        {
            Vector3 diff = go.transform.position - position;
            float curDistance = diff.magnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }

        target = closest;
    }

    void Explode()
    {
        gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("EnemyRocket"))
        {
            if (other.GetComponent<EnemyRocket>())
            {
                EnemyRocket rocket = other.GetComponent<EnemyRocket>();
                rocket.DetachTrail();
                rocket.Explode();
                Explode();
            }
            else
            {
                EnemyHomingRocket rocket = other.GetComponent<EnemyHomingRocket>();
                rocket.DetachTrail();
                rocket.Explode();
                Explode();
            }
        }
    }

    void OnDisable()
    {     
        rocketRigidbody.velocity = new Vector3(0,0,0);
        target = null;
        turn = 5f;
    }
}
