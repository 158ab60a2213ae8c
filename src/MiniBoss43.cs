/*
 * Fires two beam patterns on separate timers while enabled: small beams from SpawnAttack1 and
 * SpawnAttack3, and one big beam from SpawnAttack2. Each pooled beam is parented to its spawn
 * point and told to run BeamDisable after its configured time.
 */
using UnityEngine;

public class MiniBoss43 : MonoBehaviour
{

	public float delayBeamsSmall;
	public float delayBeamBig;

	public GameObject BeamSmall;
	public GameObject BeamBig;

	public float TimeSpawnBeamsSmall;
	public float TimeSpawnBeamBig;

	public float TimeDisableBeamsSmall;
	public float TimeDisableBeamBig;

	public Transform Spawn1;
	public Transform Spawn2;
	public Transform Spawn3;

	void OnEnable()
	{
		// Looking up the children here, before scheduling, refreshes the spawn points on every
		// enable.
		Spawn1 = transform.Find("SpawnAttack1");
		Spawn2 = transform.Find("SpawnAttack2");
		Spawn3 = transform.Find("SpawnAttack3");
		InvokeRepeating("LaserSmall", delayBeamsSmall, TimeSpawnBeamsSmall);
		InvokeRepeating("LaserBig", delayBeamBig, TimeSpawnBeamBig);
	}

	void OnDisable()
	{
		CancelInvoke("LaserSmall");
		CancelInvoke("LaserBig");
	}

	private void LaserSmall()
	{
		PoolManager.ObjectInstance beam = PoolManager.instance.ReuseObject(BeamSmall, Spawn1.position, Spawn1.rotation);
		// Parenting makes the beam follow the spawn point as the boss moves.
		beam.gameObject.transform.parent = Spawn1;
		beam.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", TimeDisableBeamsSmall);

		PoolManager.ObjectInstance beam2 = PoolManager.instance.ReuseObject(BeamSmall, Spawn3.position, Spawn3.rotation);
		beam2.gameObject.transform.parent = Spawn3;
		beam2.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", TimeDisableBeamsSmall);
	}

	private void LaserBig()
	{
		PoolManager.ObjectInstance beam = PoolManager.instance.ReuseObject(BeamBig, Spawn2.position, Spawn2.rotation);
		beam.gameObject.transform.parent = Spawn2;
		// The big beam has its own lifetime, separate from the small ones.
		beam.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", TimeDisableBeamBig);
	}
}
