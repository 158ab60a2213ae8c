/*
 * Drives a continuous laser from this object's position along world +z. While enabled, each
 * physics step sphere-casts up to 30 units against EnemyLayer. It then stretches the LineRenderer
 * to the hit, or to a fixed 60 units on a miss, and moves the end effect onto the hit point. It
 * deals damage at most once per half second, and raycastLength passes the hit distance on to
 * beam_control.
 */
using UnityEngine;
using UnityEngine.UI;

public class Beam : MonoBehaviour
{
    public int damage;
    public GameObject beam;
    public GameObject beamStart;
    public GameObject beamEnd;
    public float raycastLength;
    LineRenderer line;
    Vector3 [] positions =  new Vector3[2];
    Transform spawnLaser;
    public LayerMask EnemyLayer;
    public float radiusCast;
    private float timer;
    /// <summary>
    /// Minimum gap between damage ticks, so a beam held on a target deals damage about twice per
    /// second.
    /// </summary>
    private float timeDamage = 0.5f;

    void OnEnable()
    {
        spawnLaser = transform;
        beamStart.SetActive(true);
        beam.SetActive(true);
        line = beam.GetComponent<LineRenderer>();
        positions[0] = spawnLaser.position;
        // The idle line runs 60 units straight along world +z, not along the transform's forward.
        positions[1] = spawnLaser.position  + new Vector3(0,0,60);
        line.positionCount = positions.Length;
        line.SetPositions(positions);
        Debug.DrawRay(spawnLaser.position, spawnLaser.forward, Color.yellow);
    }

    void FixedUpdate()
    {
        RaycastHit hit;

        // The cast's return value is not used; on a miss hit keeps its default, so hit.point is
        // zero and the check below takes the miss branch.
        Physics.SphereCast(spawnLaser.position, radiusCast, spawnLaser.forward, out hit, 30 ,EnemyLayer);
        if (hit.point != Vector3.zero)
        {
            positions[0] = spawnLaser.position;
            // Only the hit's z is used, so the line stays parallel to world z even when the
            // contact is off to one side.
            positions[1] = new Vector3(spawnLaser.position.x, spawnLaser.position.y, hit.point.z);
            line.positionCount = positions.Length;
            line.SetPositions(positions);
            beamEnd.SetActive(true);
            beamEnd.transform.position = hit.point;
            
            // timer holds the earliest time of the next tick, e.g. a tick at 3.2 s blocks the next
            // one until after 3.7 s.
            if (Time.time > timer) {
                timer = Time.time + timeDamage;
                // Plain enemies carry EnemyLive on the hit collider; layers 14 and 16 are handled
                // by the branches below instead.
                if (hit.collider.CompareTag("Enemy") && hit.collider.gameObject.layer != 14 && hit.collider.gameObject.layer != 16) {
                    hit.collider.GetComponent<EnemyLive>().TakeDamage(damage);
                }
                if (hit.collider.gameObject.layer == 14) { // is boss layer
                    if (hit.collider.gameObject.GetComponent<EnemyLive>()) { //if i dont find the script in the  prefab of boss, include in one child and search in the parent
                        hit.collider.gameObject.GetComponent<EnemyLive>().TakeDamage(damage);
                    } else {
                        hit.collider.gameObject.transform.parent.GetComponent<EnemyLive>().TakeDamage(damage);
                    }
                }
                if (hit.collider.gameObject.layer == 16) { //name boss61LastPhase
                    // Layer 16 parts take damage through MiniBoss61LivePart rather than EnemyLive.
                    hit.collider.gameObject.GetComponent<MiniBoss61LivePart>().TakeDamage(damage);
                }
            }

        }
        else
        {
            positions[0] = spawnLaser.position;
            positions[1] = spawnLaser.position  + new Vector3(0,0,60);
            line.positionCount = positions.Length;
            line.SetPositions(positions);
            beamEnd.SetActive(false);
        }

        // The distance the cast went before the hit. It is 0 on a miss, and beam_control reads it.
        raycastLength = hit.distance;
    }

    void OnDisable()
    {
        beamStart.SetActive(false);
        beam.SetActive(false);
        beamEnd.SetActive(false);
    }
}
