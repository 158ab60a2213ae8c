/*
 * Runs a factory-made attack on a timer for objects tagged Enemy, firing from two named child
 * points and playing an optional sound on the same schedule.
 */
using UnityEngine;

public class EnemyAttack2 : MonoBehaviour
{
    public AttackFactory2 PrimaryAttack;
    AttackList2 m_primaryAttack;
    public Transform spawnAtack;
    public Transform spawnAtack2;
    AudioSource soundAttack;

    private void Start()
    {
        m_primaryAttack = PrimaryAttack.CreateAttack();
        if (GetComponent<AudioSource>())
        {
            soundAttack = GetComponent<AudioSource>();
        }
        if (CompareTag("Enemy"))
        {
            spawnAtack = transform.Find("SpawnAttack1");
            spawnAtack2 = transform.Find("SpawnAttack2");
            // Attack and sound share the same delay and period, so each sound lines up with a
            // shot. The string names must match the method names exactly.
            InvokeRepeating("AttackLauncher", m_primaryAttack.delayAttack, m_primaryAttack.timeRepeatingAttack);
            if (soundAttack != null)
            {
                InvokeRepeating("SoundAttack", m_primaryAttack.delayAttack, m_primaryAttack.timeRepeatingAttack);
            }
        }
    }

    private void AttackLauncher()
    {
        m_primaryAttack.Execute2(spawnAtack, spawnAtack2);
    }

    private void OnDisable()
    {
        // Stops both repeats. Start runs only once per component, so re-enabling the object does
        // not schedule them again.
        CancelInvoke();
    }

    void SoundAttack()
    {
        soundAttack.Play();
    }
}
