/*
 * On a repeating timer, spawns one pooled Beam at each spawn point, parents it there and schedules
 * its BeamDisable.
 */
using UnityEngine;

public class MiniBoss53 : MonoBehaviour {

	public int damage;
	public float delayAttack;
	public float timeRepeatingAttack;
	public GameObject Beam;
	public float TimeDisableBeam;

	public Transform[] spawnAttackLaser;

	void Start () {
		
		//Busca los torretas que le corresponden
		spawnAttackLaser[0] = transform.Find("SpawnAttack1");
		// Start fills existing slots only, so the inspector array must already hold at least four
		// entries.
		spawnAttackLaser[1] = transform.Find("SpawnAttack2");
		spawnAttackLaser[2] = transform.Find("SpawnAttack3");
		spawnAttackLaser[3] = transform.Find("SpawnAttack4");

	}

	void OnEnable(){
		InvokeRepeating("AttackLasers", delayAttack, timeRepeatingAttack);
	}

	void OnDisable(){
		CancelInvoke("AttackLasers");
	}

	public void AttackLasers()
	{
		foreach (var spawn in spawnAttackLaser)
		{
			PoolManager.ObjectInstance miniBeam = PoolManager.instance.ReuseObject(Beam, spawn.position, spawn.rotation);
			miniBeam.gameObject.transform.parent = spawn;
			// Lifetime is one second longer than TimeDisableBeam, e.g. 2 gives 3 seconds.
			miniBeam.gameObject.GetComponent<EnemyBeam>().Invoke("BeamDisable", (1f+TimeDisableBeam));
		}
	}
}
