/*
 * Runs four independent fire timers: Blaster1 to Blaster3 each send one pooled shot from
 * SpawnAttack1 to SpawnAttack3, and BlasterBig sends a five-shot fan from SpawnAttack4. Each timer
 * has its own first delay and period, set in OnEnable and cleared in OnDisable. EnableBlasters and
 * DisableBlasters repeat those same steps so other code can start or stop firing without disabling
 * the boss. Every shot plays the shared scene sound and leaves along its forward at speedBlaster
 * with damage set.
 */
using UnityEngine;

public class MiniBoss52 : MonoBehaviour {

	public int damage;
	public float delayAttack1;
	public float delayAttack2;
	public float delayAttack3;
	public float delayAttack4;

	public GameObject blasterEnemy;
	/// <summary>
	/// blasterCañon and speedBlasterCañon are not read by any method here; every shot uses
	/// blasterEnemy and speedBlaster.
	/// </summary>
	public GameObject blasterCañon;
	public float speedBlaster;
	public float speedBlasterCañon;

	public float TimeSpawn1;
	public float TimeSpawn2;
	public float TimeSpawn3;
	public float TimeSpawn4;

	public Transform Spawn1;
	public Transform Spawn2;
	public Transform Spawn3;
	public Transform SpawnBig;

	private AudioSource soundAttack;

	void Start () {
		
		//Busca las torretas que le corresponden
		Spawn1 = transform.Find("SpawnAttack1");
		// Start overwrites the inspector spawn points with named children; SpawnBig is the child
		// called SpawnAttack4.
		Spawn2 = transform.Find("SpawnAttack2");
		Spawn3 = transform.Find("SpawnAttack3");
		SpawnBig = transform.Find("SpawnAttack4");
		// The sound source is a scene object found by path, the same one MiniBoss51 uses.
		soundAttack = GameObject.Find("Sounds/SoundBlasterEnemy").GetComponent<AudioSource>();

	}
	void OnEnable(){
		// Each pair is first delay then period, e.g. delayAttack1 1 and TimeSpawn1 2 fire Blaster1
		// at 1, 3 and 5 seconds after enabling.
		InvokeRepeating("Blaster1", delayAttack1, TimeSpawn1);
		InvokeRepeating("Blaster2", delayAttack2, TimeSpawn2);
		InvokeRepeating("Blaster3", delayAttack3, TimeSpawn3);
		InvokeRepeating("BlasterBig", delayAttack4, TimeSpawn4);
	}

	void OnDisable(){
		// CancelInvoke by name removes every pending call of that method, so no timer survives a
		// disable.
		CancelInvoke("Blaster1");
		CancelInvoke("Blaster2");
		CancelInvoke("Blaster3");
		CancelInvoke("BlasterBig");
	}
	
	private void Blaster1(){
		soundAttack.Play();
		PoolManager.ObjectInstance blaster1 = PoolManager.instance.ReuseObject(blasterEnemy, Spawn1.position, Spawn1.rotation);
		blaster1.gameObject.GetComponent<Rigidbody>().velocity = blaster1.gameObject.transform.forward * speedBlaster;
		// Damage is written on every reuse so a recycled shot carries this boss's value.
		blaster1.gameObject.GetComponent<EnemyBlaster>().damage = damage;
	}

	private void Blaster2(){
		soundAttack.Play();
		PoolManager.ObjectInstance blaster2 = PoolManager.instance.ReuseObject(blasterEnemy, Spawn2.position, Spawn2.rotation);
		blaster2.gameObject.GetComponent<Rigidbody>().velocity = blaster2.gameObject.transform.forward * speedBlaster;
		blaster2.gameObject.GetComponent<EnemyBlaster>().damage = damage;
	}

	private void Blaster3(){
		soundAttack.Play();
		PoolManager.ObjectInstance blaster3 = PoolManager.instance.ReuseObject(blasterEnemy, Spawn3.position, Spawn3.rotation);
		blaster3.gameObject.GetComponent<Rigidbody>().velocity = blaster3.gameObject.transform.forward * speedBlaster;
		blaster3.gameObject.GetComponent<EnemyBlaster>().damage = damage;
	}

	public void EnableBlasters(){

		// Calling this while the timers are already running adds a second schedule for each
		// method, doubling the shots until DisableBlasters or OnDisable cancels both.
		InvokeRepeating("Blaster1", delayAttack1, TimeSpawn1);
		InvokeRepeating("Blaster2", delayAttack2, TimeSpawn2);
		InvokeRepeating("Blaster3", delayAttack3, TimeSpawn3);
		InvokeRepeating("BlasterBig", delayAttack4, TimeSpawn4);
		
	}

	public void DisableBlasters(){

		CancelInvoke("Blaster1");
		CancelInvoke("Blaster2");
		CancelInvoke("Blaster3");
		CancelInvoke("BlasterBig");
		
	}

	public void BlasterBig(){
			soundAttack.Play();
			//primer blaster de movimiento recto
			//--------------------------
			PoolManager.ObjectInstance shotBlaster1 = PoolManager.instance.ReuseObject(blasterEnemy, SpawnBig.position, SpawnBig.rotation);
			// The fan reuses blasterEnemy and speedBlaster like the single shots.
			shotBlaster1.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster1.gameObject.transform.forward * speedBlaster;
			shotBlaster1.gameObject.GetComponent<EnemyBlaster>().damage = damage;

			//segundo blaster de fuego a 15 grados
			//-------------------------
			PoolManager.ObjectInstance shotBlaster2 = PoolManager.instance.ReuseObject(blasterEnemy, SpawnBig.position, SpawnBig.rotation * Quaternion.Euler(0, -15f, 0));
			shotBlaster2.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster2.gameObject.transform.forward * speedBlaster;
			shotBlaster2.gameObject.GetComponent<EnemyBlaster>().damage = damage;

			//terceros blasters
			//-------------------------
			PoolManager.ObjectInstance shotBlaster3 = PoolManager.instance.ReuseObject(blasterEnemy, SpawnBig.position, SpawnBig.rotation * Quaternion.Euler(0, 15f, 0));
			shotBlaster3.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster3.gameObject.transform.forward * speedBlaster;
			shotBlaster3.gameObject.GetComponent<EnemyBlaster>().damage = damage;

			//cuarto blaster de fuego a 30 grados
			PoolManager.ObjectInstance shotBlaster4 = PoolManager.instance.ReuseObject(blasterEnemy, SpawnBig.position, SpawnBig.rotation * Quaternion.Euler(0, -30f, 0));
			shotBlaster4.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster4.gameObject.transform.forward * speedBlaster;
			shotBlaster4.gameObject.GetComponent<EnemyBlaster>().damage = damage;

			//quinto blaster de fuego a 30 grados
			PoolManager.ObjectInstance shotBlaster5 = PoolManager.instance.ReuseObject(blasterEnemy, SpawnBig.position, SpawnBig.rotation * Quaternion.Euler(0, 30f, 0));
			shotBlaster5.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster5.gameObject.transform.forward * speedBlaster;
			shotBlaster5.gameObject.GetComponent<EnemyBlaster>().damage = damage;

	}

}
