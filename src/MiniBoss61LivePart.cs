/*
 * Holds the health of one boss part: each hit subtracts damage and flashes the material red for
 * 0.05 seconds, and at zero or below the part explodes, deactivates and reports to the MiniBoss61
 * on its grandparent.
 */
using System.Collections;
using UnityEngine;

public class MiniBoss61LivePart : MonoBehaviour
{
    public int live;
    public GameObject explosionParticle;
    public Material mat;
    private MiniBoss61 miniBoss61;


    void Start()
    {
        miniBoss61 = transform.parent.parent.GetComponent<MiniBoss61>();
        //Layer de las torretas es 14 "EnemyLive"
        if (gameObject.layer != 14)
        {
            // Parts on other layers use their renderer's own material instance; layer 14 keeps the
            // material set in the inspector.
            mat = transform.GetComponent<MeshRenderer>().material;
        }
    }

    public void TakeDamage(int damage)
    {
        // Health can go below zero and still counts as dead, e.g. 3 live hit for 5 leaves -2.
        live -= damage;
        StartCoroutine(TintDamage());
        CheckAlive();
    }

    private void CheckAlive()
    {
        if (live <= 0)
        {
            Explode();
            Death();
        }
    }

    private void Death()
    {
        // Deactivating first lets CheckTower count this part as fallen.
        gameObject.SetActive(false);
        miniBoss61.CheckTower(gameObject);
    }

    private void Explode()
    {
        //Instanciar la particula de explosion en el lugar de impacto y antes de cambiar el material
        PoolManager.ObjectInstance explosion = PoolManager.instance.ReuseObject(explosionParticle, transform.position, transform.rotation);
        explosion.SetParent(transform);
        //Cambiar sus valores tono a 0
        mat.SetFloat("_TintRange", 0);
        explosion.gameObject.GetComponent<ExplosionShip>().ChangeMaterial(mat);
        explosion.SetParent(null);

    }

    IEnumerator TintDamage()
    {

        mat.SetFloat("_TintRange", 1);//tinte rojo
        mat.SetFloat("_EmissionInt", 5);
        yield return new WaitForSeconds(0.05f);
        mat.SetFloat("_TintRange", 0);
        mat.SetFloat("_EmissionInt", 0);
    }

}
