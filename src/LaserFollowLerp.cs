using UnityEngine;

/// <summary>
/// While enabled, turns this transform (the boss's laser spawn point) smoothly toward the player.
/// </summary>
public class LaserFollowLerp : MonoBehaviour
{
    public float speed = 2f;

    GameObject player;

    void OnEnable()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
        if (player == null)
        {
            return;
        }
        Quaternion rotGoal = Quaternion.LookRotation(player.transform.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotGoal, speed * Time.deltaTime);
    }
}
