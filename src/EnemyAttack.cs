/*
 * Builds an attack from the AttackFactory asset and, on Enemy-tagged objects only, fires it from
 * the SpawnAttack child on the attack's own delay and period, with an optional matching sound.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour
{
	public AttackFactory PrimaryAttack;

	private AttackList m_primaryAttack;
	public Transform spawnAtack;
	private AudioSource soundAttack;

	void Start()
	{

		m_primaryAttack = PrimaryAttack.CreateAttack();

		if (GetComponent<AudioSource>())
		{
			soundAttack = GetComponent<AudioSource>();
		}


		if (CompareTag("Enemy"))
		{
			spawnAtack = transform.Find("SpawnAttack");
			InvokeRepeating("AttackLauncher", m_primaryAttack.delayAttack, m_primaryAttack.timeRepeatingAttack);
			if (soundAttack != null)
			{
				// Sound uses the same delay and period as the shot so each launch plays once.
				InvokeRepeating("SoundAttack", m_primaryAttack.delayAttack, m_primaryAttack.timeRepeatingAttack);
			}

		}

	}

	void AttackLauncher()
	{
		m_primaryAttack.Execute(spawnAtack);
	}

	void OnDisable()
	{
		CancelInvoke();
	}

	void SoundAttack()
	{
		soundAttack.Play();
	}


}
