/*
 * Runs timed alert displays as coroutines on this component. The regular alert shows a set of
 * objects, blinks each one's first child, then hides them all; the boss alert turns on only the
 * first object and leaves it on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlertSpawn : MonoBehaviour
{
    /// <summary>
    /// Shows the alerts after time seconds and flashes their first child.
    /// </summary>
    public void LaunchAlert(GameObject[] alert, float time)
    {
        StartCoroutine(Alert(alert, time));
    }

    /// <summary>
    /// Timeline after the delay: all alerts appear, child 0 goes off, on, off, on, off, on at 0.3 s
    /// steps, and in the same frame as the last switch-on the alerts are hidden, about 1.8 s after
    /// appearing. Child 0 is left active for the next showing. Each alert needs at least one child
    /// or GetChild throws; an empty array only waits.
    /// </summary>
    IEnumerator Alert(GameObject[] alert, float time)
    {
        yield return new WaitForSeconds(time);

        for (int i = 0; i < alert.Length; i++)
        {
            alert[i].SetActive(true);
        }

        yield return new WaitForSeconds(.3f);

        for (int i = 0; i < alert.Length; i++)
        {
            alert[i].transform.GetChild(0).gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(.3f);

        for (int i = 0; i < alert.Length; i++)
        {
            alert[i].transform.GetChild(0).gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(.3f);

        for (int i = 0; i < alert.Length; i++)
        {
            alert[i].transform.GetChild(0).gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(.3f);

        for (int i = 0; i < alert.Length; i++)
        {
            alert[i].transform.GetChild(0).gameObject.SetActive(true);
        }


        yield return new WaitForSeconds(.3f);

        for (int i = 0; i < alert.Length; i++)
        {
            alert[i].transform.GetChild(0).gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(.3f);

        for (int i = 0; i < alert.Length; i++)
        {
            alert[i].transform.GetChild(0).gameObject.SetActive(true);
        }

        for (int i = 0; i < alert.Length; i++)
        {
            alert[i].SetActive(false);
        }
    }

    public void LaunchAlertBoss(GameObject[] alert, float time)
    {
        StartCoroutine(AlertBoss(alert, time));
    }

    /// <summary>
    /// Throws if the array is empty; any further elements are ignored and nothing here turns this
    /// alert off again.
    /// </summary>
    IEnumerator AlertBoss(GameObject[] alert, float time)
    {
        yield return new WaitForSeconds(time);

        alert[0].gameObject.SetActive(true);
    }
}
