/*
 * Each attack cycle fires a five-shot fan from the SpawnAttack child, then after delayAttackCircle
 * seconds one shot from each of eight surrounding spawn points. LaunchAttack repeats on the timer
 * set up in OnEnable and starts the Attack coroutine, which calls the two public volley methods in
 * order. Every shot is a pooled blaster sent along its own forward at speedBlaster with damage
 * set; a shared scene sound plays for each volley.
 */
using System.Collections;
using UnityEngine;

public class MiniBoss51 : MonoBehaviour
{

	public int damage;
	public float delayAttack;
	public float timeRepeatingAttack;
	public float delayAttackCircle;

	public GameObject blasterEnemy;
	public float speedBlaster;

	public Transform spawnAttack;
	public Transform[] spawnAttackCircle;

	private AudioSource soundAttack;

	void OnEnable()
	{
		InvokeRepeating("LaunchAttack", delayAttack, timeRepeatingAttack);
	}

	void OnDisable()
	{
		CancelInvoke("LaunchAttack");
	}
	void Start()
	{
		// Start replaces any inspector array with exactly eight slots, so AttackCircle always
		// fires eight shots and each named child must exist.
		spawnAttackCircle = new Transform[8];

		//Busca las torretas que le corresponden
		spawnAttack = transform.Find("SpawnAttack");
		spawnAttackCircle[0] = transform.Find("SpawnAttack1");
		spawnAttackCircle[1] = transform.Find("SpawnAttack2");
		spawnAttackCircle[2] = transform.Find("SpawnAttack3");
		spawnAttackCircle[3] = transform.Find("SpawnAttack4");
		spawnAttackCircle[4] = transform.Find("SpawnAttack5");
		spawnAttackCircle[5] = transform.Find("SpawnAttack6");
		spawnAttackCircle[6] = transform.Find("SpawnAttack7");
		spawnAttackCircle[7] = transform.Find("SpawnAttack8");
		// The sound comes from a scene object found by path, not from this boss, so that object
		// must be present.
		soundAttack = GameObject.Find("Sounds/SoundBlasterEnemy").GetComponent<AudioSource>();
	}

	private void LaunchAttack()
	{
		StartCoroutine(Attack());
	}

	IEnumerator Attack()
	{
		AttackBlasterCone();
		// With delayAttackCircle 1 and timeRepeatingAttack 3, the fan fires at 0 s, the circle at
		// 1 s and the next fan at 3 s.
		yield return new WaitForSeconds(delayAttackCircle);
		AttackCircle();
	}

	public void AttackBlasterCone()
	{
		soundAttack.Play();
		//primer blaster de movimiento recto
		//--------------------------
		PoolManager.ObjectInstance shotBlaster1 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation);
		shotBlaster1.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster1.gameObject.transform.forward * speedBlaster;
		shotBlaster1.gameObject.GetComponent<EnemyBlaster>().damage = damage;

		//segundo blaster de fuego a 15 grados
		//-------------------------
		PoolManager.ObjectInstance shotBlaster2 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, -15f, 0));
		shotBlaster2.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster2.gameObject.transform.forward * speedBlaster;
		shotBlaster2.gameObject.GetComponent<EnemyBlaster>().damage = damage;

		//terceros blasters
		//-------------------------
		PoolManager.ObjectInstance shotBlaster3 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, 15f, 0));
		shotBlaster3.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster3.gameObject.transform.forward * speedBlaster;
		shotBlaster3.gameObject.GetComponent<EnemyBlaster>().damage = damage;

		//cuarto blaster de fuego a 30 grados
		PoolManager.ObjectInstance shotBlaster4 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, -30f, 0));
		shotBlaster4.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster4.gameObject.transform.forward * speedBlaster;
		shotBlaster4.gameObject.GetComponent<EnemyBlaster>().damage = damage;

		//quinto blaster de fuego a 30 grados
		PoolManager.ObjectInstance shotBlaster5 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack.position, spawnAttack.rotation * Quaternion.Euler(0, 30f, 0));
		shotBlaster5.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster5.gameObject.transform.forward * speedBlaster;
		shotBlaster5.gameObject.GetComponent<EnemyBlaster>().damage = damage;

	}

	public void AttackCircle()
	{
		foreach (var spawn in spawnAttackCircle)
		{
			PoolManager.ObjectInstance shotBlaster = PoolManager.instance.ReuseObject(blasterEnemy, spawn.position, spawn.rotation);
			shotBlaster.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster.gameObject.transform.forward * speedBlaster;
			shotBlaster.gameObject.GetComponent<EnemyBlaster>().damage = damage;
			
		}
		// Unlike the fan, the circle plays its sound after spawning.
		soundAttack.Play();
	}
}
