using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeWeapon: MonoBehaviour
{
    public GameObject[] powerUpsType;
    public float timeChange;

    private int number;

    public UpgradeWeapon()
    {
    }

    /// <summary>
    /// Every enable picks a fresh random type and restarts the cycle.
    /// </summary>
    private void OnEnable()
    {
        StartSelect();
    }

    private void OnDisable()
    {
        foreach (GameObject item in powerUpsType)
        {
          item.SetActive(false);   
        }
    }

    void StartSelect()
    {
        // Int Range excludes the max, so the index stays within the array.
        number = UnityEngine.Random.Range(0, powerUpsType.Length);
        powerUpsType[number].SetActive(true);
        StartCoroutine(ChangePowerUp());
    }
    
    IEnumerator ChangePowerUp()
    {
        yield return new WaitForSeconds(timeChange);
        
        powerUpsType[number].SetActive(false);
        number++;
        
        // Wraps to the first type, e.g. with three types the order 1, 2, 0.
        if (number >= powerUpsType.Length)
        {
            number = 0;
        }

        powerUpsType[number].SetActive(true);
        // Chains itself so the cycle repeats until the object is disabled.
        StartCoroutine(ChangePowerUp());
    }
}
