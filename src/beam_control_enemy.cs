/*
 * Each frame, sizes a child particle system's shape to the length published by the EnemyBeam on
 * the parent, so the sparkles run along the beam.
 */
using UnityEngine;

public class beam_control_enemy : MonoBehaviour
{
    EnemyBeam beam;
    public float raycastLength;
    public ParticleSystem sparkles;

    // Use this for initialization
    void Start()
    {
        beam = transform.parent.gameObject.GetComponent<EnemyBeam>();
        sparkles = GetComponentInChildren<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        raycastLength = beam.raycastLength;

        // A zero length falls back to a 30-unit shape.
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
