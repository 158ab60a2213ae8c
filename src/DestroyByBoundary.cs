/*
 * Boundary trigger: enemies entering it move to layer 8 unless they are on layer 14, and anything
 * leaving it that is neither tagged Player nor on layer 14 is deactivated, after any of four
 * rocket types detaches its trail.
 */
using UnityEngine;

public class DestroyByBoundary : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {     
        if (other.CompareTag("Enemy") && other.gameObject.layer != 14)
        {
            other.gameObject.layer = 8;           
        }
    }

    private void OnTriggerExit(Collider other)
    {
        //Destroy rockets
        if (other.GetComponent<Rocket>())
        {
            other.GetComponent<Rocket>().DetachTrail();
        }
        if (other.GetComponent<HomingRocket>())
        {
            other.GetComponent<HomingRocket>().DetachTrail();
        }
        if (other.GetComponent<EnemyHomingRocket>())
        {
            other.GetComponent<EnemyHomingRocket>().DetachTrail();
        }
        if (other.GetComponent<EnemyRocket>())
        {
            other.GetComponent<EnemyRocket>().DetachTrail();
        }
        // Enemies moved to layer 8 on entry are not exempt, so they are deactivated on exit too.
        if (!other.CompareTag("Player") && other.gameObject.layer != 14)
        {            
            other.gameObject.SetActive(false);
        }
    }
}
