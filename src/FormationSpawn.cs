/*
 * Spawns a formation by activating this object after a delay, which makes every child's SpawnShip
 * spawn its enemy.
 */
using UnityEngine;

public class FormationSpawn : MonoBehaviour {

	public GameObject[] alert;
	
	void OnEnable () {

        foreach (Transform child in transform)
        {
            child.GetComponent<SpawnShip>().SpawnEnemy();
        }
 
	}
	
	public void Spawn (float time)
	{
		Invoke("InvokeSpawn", time);
		if (GetComponent<DisableTerrain>())
		{
			// With time 10 and timeToDisable 3, the terrain is disabled at 7 s, three seconds
			// before activation.
			Invoke("StopTerrain", time -  GetComponent<DisableTerrain>().timeToDisable);
		}
	}
	
	void InvokeSpawn ()
	{
		this.gameObject.SetActive(true);
	}
	void StopTerrain ()
	{
		this.GetComponent<DisableTerrain>().Disable();
	}    
}
