using UnityEngine;

/// <summary>
/// Fires straight along world back, whatever the spawn's own rotation.
/// </summary>
public class EnemyAttack1Blaster : MonoBehaviour
{
	public GameObject blasterEnemy;
	public int damage;
	/// <summary>
	/// Default 20; the notes in LauncherBlaster list 30, 20 and 7 for the different ships.
	/// </summary>
	public float speedBlaster = 20;
	public float delayBlaster;
	public float timeRepeatingBlaster;
	private Transform spawnAtack;
	
	void Start()
	{
		spawnAtack = transform.Find("SpawnAttack");

		// Scheduled in Start but cancelled in OnDisable, so firing does not resume after the
		// object is re-enabled.
		InvokeRepeating("LauncherBlaster", delayBlaster, timeRepeatingBlaster);
	}

	void OnDisable()
	{
		CancelInvoke();
	}

	void LauncherBlaster()
	{
		//Valores de velocidad del blaster
		//Turbo 30
		//Cazabombardero 20
		//Los pequeños OVNIS 7

		PoolManager.ObjectInstance shotBlaster = PoolManager.instance.ReuseObject(blasterEnemy, spawnAtack.position, Quaternion.Euler(0, 180, 0));
		shotBlaster.gameObject.GetComponent<Rigidbody>().velocity = Vector3.back * speedBlaster;
			shotBlaster.gameObject.GetComponent<EnemyBlaster>().damage = damage;
		
	}
}
