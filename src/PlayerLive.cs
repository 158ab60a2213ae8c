/*
 * Tracks the player ship's life and shield and turns trigger hits into coin gains or damage. Awake
 * and Start look up the scene objects and sounds it relies on, copy the shield flag from
 * PlayerStats and make live the health bar's maximum. Damage goes through TakeDamage, which either
 * spends the shield or lowers life, then starts the flash and invulnerability coroutines. At zero
 * or less it spawns the explosion and ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Android;

public class PlayerLive : MonoBehaviour
{

    public int live;
    public bool shield;

    public GameObject explosionParticle;
    Material mat;

    HealthBar healthBar;
    Interface menuInterface;
    GameObject shieldParticle;

    Color red;
    Color blue;

    Collider[] colliders;

    AudioSource soundCoin;
    AudioSource soundBill;
    AudioSource soundHurt;
    AudioSource soundHurtShield;

    void Awake()
    {
        menuInterface = FindObjectOfType<Interface>();
        // The shield effect is the child at SpaceShip/Shield, found once so the enable and disable
        // methods can toggle it.
        shieldParticle = transform.Find("SpaceShip/Shield").gameObject;
    }

    void Start()
    {
        healthBar = FindObjectOfType<HealthBar>();

        soundCoin = GameObject.Find("Sounds/SoundCoin").GetComponent<AudioSource>();
        soundBill = GameObject.Find("Sounds/SoundBill").GetComponent<AudioSource>();
        soundHurt = GameObject.Find("Sounds/SoundHurt").GetComponent<AudioSource>();
        soundHurtShield = GameObject.Find("Sounds/SoundHurtShield").GetComponent<AudioSource>();

        colliders = GetComponents<Collider>();

        ColorUtility.TryParseHtmlString("#00EAFFFF", out blue);
        ColorUtility.TryParseHtmlString("#FF0000FF", out red);

        // Tints go on the material of the first grandchild's renderer, so the ship mesh must sit
        // two levels down.
        mat = transform.GetChild(0).transform.GetChild(0).GetComponent<MeshRenderer>().material;

        shield = PlayerStats.Instance.shield;

        // The inspector value of live also becomes the maximum that TakeHeal checks against.
        healthBar.maxHealthPoints = live;
        healthBar.StartLive();
        if (shield)
        {
            shieldParticle.SetActive(true);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Each tag is checked on its own; a coin adds 1 and a bill 50, and the pickup is
        // deactivated rather than destroyed.
        if (other.CompareTag("Coin"))
        {
            soundCoin.Play();
            other.gameObject.SetActive(false);
            menuInterface.Coins(1);
        }
        if (other.CompareTag("Bill"))
        {
            soundBill.Play();
            other.gameObject.SetActive(false);
            menuInterface.Coins(50);
        }

        if (other.CompareTag("Enemy"))
        {
            TakeDamage(1);
        }

        if (other.CompareTag("MineBomb"))
        {
            TakeDamage(1);
        }
    }

    public void TakeDamage(int damage)
    {
        // A shield absorbs the whole hit whatever the damage: life is untouched, the shield is
        // removed, and a blue flash and invulnerability follow.
        if (shield)
        {
            soundHurtShield.Play();
            DisableShield();
            StartCoroutine(TintDamage(blue));
            StartCoroutine(Invulnerable());
        }
        else
        {
            soundHurt.Play();
            live -= damage;
            StartCoroutine(TintDamage(red));
            healthBar.Hurt(damage);
            CheckAlive();
        }
    }

    /// <summary>
    /// Turns off every collider on this object for one second so no new trigger hits land, while
    /// InvulnerableTint flashes over the same second.
    /// </summary>
    IEnumerator Invulnerable()
    {
        foreach (Collider item in colliders)
        {
            item.enabled = false;
        }
        StartCoroutine(InvulnerableTint());
        yield return new WaitForSeconds(1);
        foreach (Collider item in colliders)
        {
            item.enabled = true;
        }
    }

    IEnumerator InvulnerableTint()
    {
        // Five white flashes 0.2 s apart, each lasting 0.05 s from TintDamage, fill the one second
        // of invulnerability.
        StartCoroutine(TintDamage(Color.white));
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(TintDamage(Color.white));
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(TintDamage(Color.white));
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(TintDamage(Color.white));
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(TintDamage(Color.white));
        yield return new WaitForSeconds(0.2f);

    }

    public void TakeHeal(int heal)
    {
        if (live < healthBar.maxHealthPoints)
        {
            healthBar.Heal(heal);
            live += heal;
        }
    }

    void CheckAlive()
    {
        // At zero or below the ship explodes and the game ends; otherwise it gets the same one
        // second of invulnerability as a shielded hit.
        if (live <= 0)
        {
            Explode();
            Death();
        }
        else
        {
            StartCoroutine(Invulnerable());
        }
    }

    void DisableShield()
    {
        shield = false;
        shieldParticle.SetActive(false);
    }

    public void EnableShield()
    {
        shield = true;
        shieldParticle.SetActive(true);
    }

    void Death()
    {
        GetComponent<Weapons>().StopWeapons();
        gameObject.SetActive(false);
        ControlGame.instance.GameOver();

    }

    void Explode()
    {
        // The explosion comes from the pool at the ship's pose, so a pool for explosionParticle
        // must already exist.
        var particla = PoolManager.instance.ReuseObject(explosionParticle, transform.position, transform.rotation);
        particla.SetParent(transform.GetChild(0));
        // Death deactivates the object, which stops the running red TintDamage coroutine, so the
        // tint is cleared here before the material goes to the explosion.
        mat.SetFloat("_TintRange", 0);
        particla.gameObject.GetComponent<ExplosionShip>().ChangeMaterial(mat);
        particla.SetParent(null);

    }

    IEnumerator TintDamage(Color color)
    {
        mat.SetColor("_Tint", color);
        mat.SetFloat("_TintRange", 1);
        yield return new WaitForSeconds(0.05f);
        mat.SetFloat("_TintRange", 0);
    }
}
