/*
 * Runs a boss laser that fires from the first physics step after enable. Each FixedUpdate
 * sphere-casts along this transform's forward, draws the LineRenderer to the hit or to full range,
 * and damages the hit object at most every half second. The coroutine only waits one second and
 * then takes the parent as spawnLaser. raycastLength is published for the boss sparkle control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBeamBoss6 : MonoBehaviour
{
    public int damage;
    public GameObject beam;
    public GameObject beamStart;
    public GameObject beamEnd;
    public float raycastLength;
    private LineRenderer line;
    public Transform spawnLaser;
    private Vector3[] positions = new Vector3[2];
    public LayerMask EnemyLayer;
    public float radiusCast;

    private float timer;
    private float timeDamage = 0.5f;
    public float timeDisableBeam;

    public float distanceLaser;

    void OnEnable()
    {
        line = beam.GetComponent<LineRenderer>();
        BeamStart();
    }

    void FixedUpdate()
    {
        // Both effect objects are switched on every step, so beamEnd stays visible even on a miss.
        // It is not moved to the hit point here.
        beamStart.SetActive(true);
        beamEnd.SetActive(true);

        RaycastHit hit;
        Physics.SphereCast(transform.position, radiusCast, transform.forward, out hit, distanceLaser, EnemyLayer);
        if (hit.point != Vector3.zero)
        {
            positions[0] = transform.position;
            // The start uses this transform, but the end takes x and y from spawnLaser. spawnLaser
            // holds its inspector value until the coroutine replaces it with the parent.
            positions[1] = new Vector3(spawnLaser.position.x, spawnLaser.position.y, hit.point.z);
            line.positionCount = positions.Length;
            line.SetPositions(positions);
            beam.SetActive(true);

            if (Time.time > timer)
            {
                timer = Time.time + timeDamage;
                hit.collider.GetComponent<PlayerLive>().TakeDamage(damage);
            }
            // The distance the cast went before the hit, which the boss sparkle control reads as a
            // length.
            raycastLength = hit.distance;
        }
        else
        {
            positions[0] = transform.position;
            positions[1] = transform.position + transform.forward * distanceLaser;
            line.positionCount = positions.Length;
            line.SetPositions(positions);
            beam.SetActive(true);

            raycastLength = distanceLaser;
        }
    }

    void OnDisable()
    {
        beamStart.SetActive(false);
        beam.SetActive(false);
        beamEnd.SetActive(false);
        CancelInvoke();
        this.gameObject.SetActive(false);
    }

    void BeamStart()
    {
        StartCoroutine(Beamtime());
    }

    IEnumerator Beamtime()
    {
        beamStart.SetActive(true);
        beamEnd.SetActive(true);
        yield return new WaitForSeconds(1);
        spawnLaser = transform.parent;
    }

    void BeamDisable()
    {
        this.gameObject.SetActive(false);
    }
}
