/*
 * Moves the boss back and forth between two inspector points: while towardTarget1 is set it steps
 * toward target1, otherwise toward target2, and coroutines flip that flag after an 8 second wait.
 */
using System.Collections;
using UnityEngine;

public class BossMovement12 : MonoBehaviour
{
    public float speed;
    public Vector3 target1;
    public Vector3 target2;
    private bool towardTarget1 = true;


    void Start()
    {
    }

    void Update()
    {
        if (towardTarget1)
        {
            // Step is distance per frame, so speed is in units per second; MoveTowards never
            // overshoots, e.g. speed 4 at 0.02 s moves 0.08.
            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target1, step);
            StartCoroutine(SwitchToTarget2());
        }
        else
        {
            float step = speed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target2, step);
            StartCoroutine(SwitchToTarget1());
        }
    }

    IEnumerator SwitchToTarget2()
    {
        yield return new WaitForSeconds(8f);
        towardTarget1 = false;

    }
    IEnumerator SwitchToTarget1()
    {
        yield return new WaitForSeconds(8f);
        towardTarget1 = true;

    }
}
