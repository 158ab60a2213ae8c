/*
 * Each frame, copies the raycastLength of the EnemyBeamBoss6 on the parent into the length of a
 * child particle system's shape, so the sparkles match the beam.
 */
using UnityEngine;

public class beam_control_enemyBoss6 : MonoBehaviour
{
    EnemyBeamBoss6 beam;
    public float raycastLength;
    public ParticleSystem sparkles;

    // Use this for initialization
    void Start()
    {
        beam = transform.parent.gameObject.GetComponent<EnemyBeamBoss6>();
        sparkles = GetComponentInChildren<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        raycastLength = beam.raycastLength;

        // A zero length is replaced by 30 units.
        if (raycastLength == 0)
        {
            var shape = sparkles.shape;
            shape.length = 30;
        }
        else
        {
            var shape = sparkles.shape;
            shape.length = raycastLength;
        }
    }
}
