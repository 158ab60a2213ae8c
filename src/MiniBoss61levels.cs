/*
 * While enabled, fires a pair of three-shot fans every timeRepeatingAttack seconds after
 * delayAttack: first from the SpawnAttack1 child, then half a second later from SpawnAttack2.
 * Attack only starts the AttackBlasterCone coroutine, which spawns the pooled blasters and does
 * the wait. Each shot leaves along its own forward at speedBlaster carrying damage.
 */
using System.Collections;
using UnityEngine;

public class MiniBoss61levels : MonoBehaviour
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

        //Busca las torretas que le corresponden
        spawnAttack1 = transform.Find("SpawnAttack1");
        // Start overwrites any inspector spawn points with the named children, so both must exist.
        spawnAttack2 = transform.Find("SpawnAttack2");
    }
    void OnEnable()
    {
        // Scheduling here and cancelling in OnDisable restarts the timer each time the object is
        // enabled.
        InvokeRepeating("Attack", delayAttack, timeRepeatingAttack);
    }

    void OnDisable()
    {
        CancelInvoke("Attack");
    }

    private void Attack()
    {
        // A coroutine lets the second fan wait without delaying the repeating timer.
        StartCoroutine(AttackBlasterCone());
    }

    IEnumerator AttackBlasterCone()
    {
        //PRIMER BLASTER CONO

        //primer blaster de movimiento recto
        //--------------------------
        PoolManager.ObjectInstance shotBlaster1 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack1.position, spawnAttack1.rotation);
        // Speed and damage are set on every reuse, so a recycled shot takes this object's values.
        shotBlaster1.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster1.gameObject.transform.forward * speedBlaster;
        shotBlaster1.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        //segundo blaster de fuego a 15 grados
        //-------------------------
        PoolManager.ObjectInstance shotBlaster2 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack1.position, spawnAttack1.rotation * Quaternion.Euler(0, -15f, 0));
        // Offsets are applied on the right, turning around the spawn point's own up axis; the fan
        // heads at 0, -15 and +15 degrees.
        shotBlaster2.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster2.gameObject.transform.forward * speedBlaster;
        shotBlaster2.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        //terceros blasters
        //-------------------------
        PoolManager.ObjectInstance shotBlaster3 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack1.position, spawnAttack1.rotation * Quaternion.Euler(0, 15f, 0));
        shotBlaster3.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster3.gameObject.transform.forward * speedBlaster;
        shotBlaster3.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        // The gap means each cycle spans 0.5 seconds, e.g. with timeRepeatingAttack 2 the fans
        // fire at 0 and 0.5, then again at 2 and 2.5.
        yield return new WaitForSeconds(0.5f);

        //SEGUNDO BLASTER CONO

        //primer blaster de movimiento recto
        //--------------------------
        PoolManager.ObjectInstance shotBlaster4 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack2.position, spawnAttack2.rotation);
        // The second fan repeats the first at the other spawn point with the same angles.
        shotBlaster4.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster4.gameObject.transform.forward * speedBlaster;
        shotBlaster4.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        //segundo blaster de fuego a 15 grados
        //-------------------------
        PoolManager.ObjectInstance shotBlaster5 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack2.position, spawnAttack2.rotation * Quaternion.Euler(0, -15f, 0));
        shotBlaster5.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster5.gameObject.transform.forward * speedBlaster;
        shotBlaster5.gameObject.GetComponent<EnemyBlaster>().damage = damage;

        //terceros blasters
        //-------------------------
        PoolManager.ObjectInstance shotBlaster6 = PoolManager.instance.ReuseObject(blasterEnemy, spawnAttack2.position, spawnAttack2.rotation * Quaternion.Euler(0, 15f, 0));
        shotBlaster6.gameObject.GetComponent<Rigidbody>().velocity = shotBlaster6.gameObject.transform.forward * speedBlaster;
        shotBlaster6.gameObject.GetComponent<EnemyBlaster>().damage = damage;


    }

}
