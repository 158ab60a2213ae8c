/*
 * Rotates which pickup variant is visible: enabling starts at a random one, and a self-restarting
 * coroutine steps to the next every timeChange seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeWeapon: MonoBehaviour
{
    public GameObject[] powerUpsType;
    public float timeChange;

    private int activeIndex;

    public UpgradeWeapon()
    {
    }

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
        // Needs at least one entry; with int arguments Range excludes the upper bound, so the
        // result is a valid index.
        activeIndex = UnityEngine.Random.Range(0, powerUpsType.Length);
        powerUpsType[activeIndex].SetActive(true);
        StartCoroutine(ChangePowerUp());
    }
    
    IEnumerator ChangePowerUp()
    {
        yield return new WaitForSeconds(timeChange);
        
        powerUpsType[activeIndex].SetActive(false);
        activeIndex++;
        
        // With three variants, index 2 becomes 3 and wraps to 0.
        if (activeIndex >= powerUpsType.Length)
        {
            activeIndex = 0;
        }

        powerUpsType[activeIndex].SetActive(true);
        StartCoroutine(ChangePowerUp());
    }
}
