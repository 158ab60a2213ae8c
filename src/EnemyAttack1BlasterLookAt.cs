/*
 * Fires a pooled blaster from the SpawnAttack child on a repeating timer, setting its speed and
 * damage each time; firing stops when the component is disabled.
 */
using UnityEngine;

public class EnemyAttack1BlasterLookAt : MonoBehaviour
{
	public GameObject blasterEnemy;
	public int damage;
	public float speedBlaster = 20;
	public float delayBlaster;
	public float timeRepeatingBlaster;
	private Transform spawnAtack;
	
	void Start()
	{
		spawnAtack = transform.Find("SpawnAttack");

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
		// Velocity follows the shot's own forward after placement rather than a fixed world
		// direction, so a rotated shot travels where it faces.
		shotBlaster.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster.gameObject.transform.forward * speedBlaster;
			shotBlaster.gameObject.GetComponent<EnemyBlaster>().damage = damage;
		
	}
}
