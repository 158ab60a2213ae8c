/*
 * Drives a laser that damages every layer-8 collider inside its trigger, each on its own
 * half-second clock. The line is redrawn 30 units along world +z every physics step. Trigger
 * callbacks attach a pooled end effect to each enemy touched, show it while the enemy stays and
 * hide it on exit. Every effect taken from the pool is hidden when the beam is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeamOverdrive : MonoBehaviour
{
    public int damage;
    public GameObject beam;
    public GameObject beamStart;
    public GameObject beamEnd;
    public float raycastLength;
    LineRenderer line;
    Vector3 [] positions =  new Vector3[2];
    Transform spawnLaser;
    float timeDamage = 0.5f;

    /// <summary>
    /// Every end effect taken from the pool, kept so OnDisable can hide them wherever they are
    /// parented.
    /// </summary>
    List<GameObject> beenEndList = new List<GameObject>();

    /// <summary>
    /// Per-collider time after which that collider's next damage tick is allowed.
    /// </summary>
    Dictionary<Collider, float> _table = new Dictionary<Collider, float>();

    void Start()
    {
        beenEndList = new List<GameObject>();
        // Prepares one pooled instance of the end effect; ReuseObject below draws from this pool.
        PoolManager.instance.CreatePool(beamEnd, 1);
    }
    void OnEnable()
    {
        spawnLaser = transform;
        beamStart.SetActive(true);
        beam.SetActive(true);
        line = beam.GetComponent<LineRenderer>();
        positions[0] = spawnLaser.position;
        positions[1] = spawnLaser.position  + new Vector3(0,0,30);
        line.positionCount = positions.Length;
        line.SetPositions(positions);
    }

    void FixedUpdate()
    {
        positions[0] = spawnLaser.position;
        positions[1] = spawnLaser.position  + new Vector3(0,0,30);
        line.positionCount = positions.Length;
        line.SetPositions(positions);
        // Fixed length read by beam_control_overdrive for its particle shape; this beam does no
        // cast.
        raycastLength = 30;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == 8)
        {
            if (!_table.ContainsKey(other))
            {
                // Negative infinity makes the first stay step on a new collider deal damage at
                // once.
                _table[other] = float.NegativeInfinity;
            }

            if (!_table.TryGetValue(other, out float lastTimeHit))
            {
                return;
            }

            // The pooled instance keeps Unity's "(Clone)" name, so finding a child by that name
            // tells whether this enemy already carries an effect.
            if (!other.gameObject.transform.Find("BeamLaserEndOverdrive(Clone)"))
            {
                var instance = PoolManager.instance.ReuseObject(beamEnd, other.transform.position, beamEnd.transform.rotation);
                instance.SetParent(other.gameObject.transform);
                beenEndList.Add(instance.gameObject);
            }
            else
            {
                var beamEnd = other.gameObject.transform.Find("BeamLaserEndOverdrive(Clone)");
                beamEnd.gameObject.SetActive(true);
            }

            if (Time.time > lastTimeHit)
            {
                // Each collider's clock is separate, so two enemies inside the beam both take
                // damage every 0.5 s.
                _table[other] = Time.time + timeDamage;
                other.GetComponent<EnemyLive>().TakeDamage(damage);
            }

        }

    }

    /// <summary>
    /// Hides the enemy's end effect when it leaves the beam. An enemy that got no stay step, or
    /// whose effect was reused for another enemy, has none to hide.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 8)
        {
            var beamEnd = other.gameObject.transform.Find("BeamLaserEndOverdrive(Clone)");
            if (beamEnd)
                beamEnd.gameObject.SetActive(false);
        }
    }
    void OnDisable()
    {
        beamStart.SetActive(false);
        beam.SetActive(false);
        // Hides each recorded effect even if it still sits under an enemy, so none stays visible
        // after the beam turns off.
        foreach (var item in beenEndList.ToArray())
        {
            if (item.activeSelf)
                item.SetActive(false);
        }
    }
}
