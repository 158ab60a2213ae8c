/*
 * Glides the boss toward target1 at initialSpeed, then after 2 seconds switches for good to a
 * sideways sway around startPos.
 */
using System.Collections;
using UnityEngine;

public class BossMovement13 : MonoBehaviour
{
    public float delta;
    public float speed;
    public float initialSpeed;
    public Vector3 startPos;
    public Vector3 target1;
    private bool gliding = true;


    void Start()
    {

    }
    void Update()
    {
        if (gliding)
        {
            float step = initialSpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target1, step);
            StartCoroutine(SwitchToSway());
        }
        else
        {
            Vector3 v = startPos;
            // Sway keeps x within startPos.x plus or minus delta, e.g. delta 3 gives 3 units each
            // way; speed sets how fast the sine cycles.
            v.x += delta * Mathf.Sin(Time.time * speed);
            transform.position = v;
        }
    }

    IEnumerator SwitchToSway()
    {
        yield return new WaitForSeconds(2f);
        gliding = false;
    }
}
