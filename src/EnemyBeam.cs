/*
 * Drives a warm-up-then-fire enemy laser. On enable only beamStart shows; after one second the
 * parent transform becomes the emitter and FixedUpdate starts sphere-casting along it. While
 * firing, the LineRenderer runs from the emitter to the hit or to full range, and beamEnd marks
 * the hit. Damage is applied at most every half second, and raycastLength is published for the
 * sparkle control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBeam : MonoBehaviour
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
    /// <summary>
    /// Minimum seconds between damage ticks. A player held in the beam for two seconds takes damage
    /// roughly four times.
    /// </summary>
    private float timeDamage = 0.5f;
    public float timeDisableBeam;
    private bool start;

    public float distanceLaser;

    void OnEnable()
    {
        line = beam.GetComponent<LineRenderer>();
        BeamStart();
    }

    void FixedUpdate()
    {
        if (start)
        {
            RaycastHit hit;
            Physics.SphereCast(spawnLaser.position, radiusCast, spawnLaser.forward, out hit, distanceLaser, EnemyLayer);
            // The cast's bool result is not read. A miss leaves hit at its default, whose point is
            // zero, and that selects the else branch.
            if (hit.point != Vector3.zero)
            {
                positions[0] = spawnLaser.position;
                // The end point keeps the emitter's x and y and takes only the hit's z, so the
                // beam is drawn along world z.
                positions[1] = new Vector3(spawnLaser.position.x,spawnLaser.position.y ,hit.point.z);
                line.positionCount = positions.Length;
                line.SetPositions(positions);
                beam.SetActive(true);
                beamEnd.SetActive(true);
                beamEnd.transform.position = hit.point;
                if (Time.time > timer)
                {
                    timer = Time.time + timeDamage;
                    // The component is read straight off the hit collider, so every object in
                    // EnemyLayer is expected to carry PlayerLive.
                    hit.collider.GetComponent<PlayerLive>().TakeDamage(damage);
                }
                // The distance the cast went before the hit, as the miss gives distanceLaser; the
                // sparkle control reads it.
                raycastLength = hit.distance;
            }
            else
            {
                positions[0] = spawnLaser.position;
                positions[1] = spawnLaser.position + spawnLaser.forward * distanceLaser;
                line.positionCount = positions.Length;
                line.SetPositions(positions);
                beam.SetActive(true);
                beamEnd.SetActive(false);
                raycastLength = distanceLaser;
            }
        }

    }

    void OnDisable()
    {
        beamStart.SetActive(false);
        beam.SetActive(false);
        beamEnd.SetActive(false);
        // Clearing start makes the next enable wait through the one-second warm-up again.
        start = false;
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
        yield return new WaitForSeconds(1);
        spawnLaser = transform.parent;
        start = true;
    }

    void BeamDisable()
    {
        this.gameObject.SetActive(false);
    }
}
