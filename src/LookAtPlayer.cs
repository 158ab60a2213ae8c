using UnityEngine;

public class LookAtPlayer : MonoBehaviour
{
    GameObject player;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
        // Y is fixed at 0, so the enemy turns only around the vertical axis toward the player.
        transform.LookAt(new Vector3(player.transform.position.x, 0, player.transform.position.z));
    }
}
