using UnityEngine;

/// <summary>
/// The ship's homing rocket: flies forward and steers toward the nearest active enemy, picking a
/// new one when its target goes inactive. Hits and trail work as in Rocket.
/// </summary>
public class HomingRocket : Rocket
{
    GameObject target;
    float turn = 5f;

    protected override void OnEnable()
    {
        GetTarget();
        base.OnEnable();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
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
    /// A pooled rocket starts from rest and looks for a fresh target on its next launch.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        target = null;
    }
}
