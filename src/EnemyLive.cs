/*
 * Tracks an enemy's health and runs its hit and death effects. TakeDamage lowers live, flashes the
 * material, plays a shared hurt sound, updates an optional child slider and then checks for death.
 * At zero or below, the enemy spawns an explosion, drops, score text and, on a boss, the coin
 * reward, and finally deactivates. Start runs before any damage, since it finds the sound,
 * material and interface used later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyLive : MonoBehaviour
{
    Slider sliderEnemy;
    public int live;
    public GameObject explosionParticle;
    public GameObject dropEnemyPowerUp;
    public GameObject dropEnemyCoin;
    public GameObject TextScore;
    public GameObject TextCoins;
    public Material mat;
    Interface menuInterface;
    public int score;
    public int coinsBoss;
    AudioSource audioHit;

    private void Start()
    {
        audioHit = GameObject.Find("Sounds/SoundHurt").GetComponent<AudioSource>();
        // Objects on layer 14 keep the material set in the inspector. Others take the first
        // child's MeshRenderer material, which Unity returns as a per-renderer copy, so the tint
        // affects only this enemy.
        if (this.gameObject.layer != 14)
        {
            mat = transform.GetChild(0).GetComponent<MeshRenderer>().material;
        }
        mat.SetFloat("_TintRange", 0);
        if (GetComponentInChildren<Slider>())
        {
            sliderEnemy = GetComponentInChildren<Slider>();
            // The slider's range is the starting health, so with a start of 40, a live of 10 shows
            // a quarter.
            sliderEnemy.maxValue = live;
            sliderEnemy.value = live;
        }
        menuInterface = FindObjectOfType<Interface>();
    }
    public void TakeDamage(int damage)
    {
        live -= damage;
        StartCoroutine(TintDamage());
        audioHit.Play();
        if (sliderEnemy != null)
        {
            sliderEnemy.value = live;
        }
        CheckAlive();
    }

    void CheckAlive()
    {
        // Example: live 3 hit for 5 drops to -2 and still counts as dead.
        if (live <= 0)
        {
            DisableBeanEnd();
            Explode();
            Drop();
            Score();
            BossCheckAndFinish();
            // Deactivation comes last because the steps above read this object's transform and
            // children.
            Death();
        }
    }

    void Death()
    {
        this.gameObject.SetActive(false);
    }

    void Explode()
    {
        var particle = PoolManager.instance.ReuseObject(explosionParticle, transform.position, transform.rotation);
        particle.SetParent(transform.GetChild(0));
        // Coroutines stop when the object is deactivated, so TintDamage might not get to clear its
        // flash; these resets cover that case.
        mat.SetFloat("_TintRange", 0);
        mat.SetFloat("_EmissionInt", 0);
        // The explosion is given the enemy's material with the hit tint and glow cleared, so debris
        // never shows the flash colour.
        particle.gameObject.GetComponent<ExplosionShip>().ChangeMaterial(mat);
        particle.SetParent(null);
    }


    void Drop()
    {
        if (dropEnemyPowerUp != null)
        {
            PoolManager.instance.ReuseObject(dropEnemyPowerUp, transform.position, dropEnemyPowerUp.transform.rotation);
        }
        if (dropEnemyCoin != null)
        {
            PoolManager.instance.ReuseObject(dropEnemyCoin, transform.position, dropEnemyCoin.transform.rotation);
        }
    }

    void Score()
    {
        menuInterface.Score(score);
        var textScore = PoolManager.instance.ReuseObject(TextScore, transform.position, TextScore.transform.rotation);
        textScore.gameObject.GetComponent<TextInterface>().LaunchText("+" + score.ToString());
    }

    void DisableBeanEnd() //se desactiva el final del beam si es que llega a tener
    {
        // Matches the exact name Unity gives an instantiated copy of that prefab.
        if (transform.Find("BeamLaserEndOverdrive(Clone)"))
        {
            transform.Find("BeamLaserEndOverdrive(Clone)").gameObject.SetActive(false);
        }
    }

    void BossCheckAndFinish()
    {
        if (GetComponent<GoFinish>())
        {
            menuInterface.Coins(coinsBoss);
            Transform player = GameObject.FindGameObjectWithTag("Player").transform;
            // The coin text appears 3 units along z from the player rather than at the boss, and
            // it uses the score text's rotation.
            var coinsText = PoolManager.instance.ReuseObject(TextCoins, player.position + new Vector3(0, 0, 3), TextScore.transform.rotation);
            coinsText.gameObject.GetComponent<TextInterface>().LaunchText("+" + coinsBoss.ToString());
            GetComponent<GoFinish>().ActiveScore();
        }
    }

    IEnumerator TintDamage()
    {
        mat.SetFloat("_TintRange", 1);
        mat.SetFloat("_EmissionInt", 5);
        yield return new WaitForSeconds(.05f);
        mat.SetFloat("_TintRange", 0);
        mat.SetFloat("_EmissionInt", 0);
    }
}
