/*
 * While enabled, fires a burst every timeRepeatingAttack seconds after an initial delayAttack:
 * three pairs of pooled blasters, one from each of the SpawnAttack1 and SpawnAttack2 children, 0.3
 * seconds apart. Attack only starts the BlasterPlusCone coroutine, which does the spawning and
 * waiting. Each shot leaves along its spawn point's forward at speedBlaster and carries damage.
 */
using System.Collections;
using UnityEngine;

public class MiniBoss42 : MonoBehaviour
{

	public int damage;
	public float delayAttack;
	public float timeRepeatingAttack;
	public GameObject blasterEnemy;
	public float speedBlaster;

	public Transform spawnAttack1;
	public Transform spawnAttack2;

	void Start()
	{

		// Start overwrites any inspector-set spawn points with the named children, so both
		// children must exist.
		spawnAttack1 = transform.Find("SpawnAttack1");
		spawnAttack2 = transform.Find("SpawnAttack2");
	}
	void OnEnable()
	{
		// Scheduling in OnEnable and cancelling in OnDisable restarts the timer each time the boss
		// is enabled.
		InvokeRepeating("Attack", delayAttack, timeRepeatingAttack);
	}

	void OnDisable()
	{
		CancelInvoke("Attack");
	}

	private void Attack()
	{
		// A coroutine lets the burst wait between pairs without holding up the repeating timer.
		StartCoroutine(BlasterPlusCone());
	}
	private IEnumerator BlasterPlusCone()
	{
		//primeros blasters
		//---------------------

		PoolManager.ObjectInstance shotBlaster1 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack1.position, spawnAttack1.rotation);
		// Speed and damage are written on every reuse, so a recycled shot takes this boss's
		// values.
		shotBlaster1.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster1.gameObject.transform.forward * speedBlaster;
		shotBlaster1.gameObject.GetComponent<EnemyBlaster>().damage = damage;

		PoolManager.ObjectInstance shotBlaster4 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack2.position, spawnAttack2.rotation);
		shotBlaster4.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster4.gameObject.transform.forward * speedBlaster;
		shotBlaster4.gameObject.GetComponent<EnemyBlaster>().damage = damage;

		// Two 0.3 second gaps make each burst last 0.6 seconds.
		yield return new WaitForSeconds(0.3f);

		//segundos blasters
		//---------------------
		PoolManager.ObjectInstance shotBlaster2 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack1.position, spawnAttack1.rotation);
		shotBlaster2.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster2.gameObject.transform.forward * speedBlaster;
		shotBlaster2.gameObject.GetComponent<EnemyBlaster>().damage = damage;

		PoolManager.ObjectInstance shotBlaster5 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack2.position, spawnAttack2.rotation);
		shotBlaster5.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster5.gameObject.transform.forward * speedBlaster;
		shotBlaster5.gameObject.GetComponent<EnemyBlaster>().damage = damage;

		yield return new WaitForSeconds(0.3f);

		//terceros blasters
		//---------------------
		PoolManager.ObjectInstance shotBlaster3 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack1.position, spawnAttack1.rotation);
		shotBlaster3.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster3.gameObject.transform.forward * speedBlaster;
		shotBlaster3.gameObject.GetComponent<EnemyBlaster>().damage = damage;

		PoolManager.ObjectInstance shotBlaster6 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack2.position, spawnAttack2.rotation);
		shotBlaster6.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster6.gameObject.transform.forward * speedBlaster;
		shotBlaster6.gameObject.GetComponent<EnemyBlaster>().damage = damage;

	}

}
