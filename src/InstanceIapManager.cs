/*
 * Spawns the iapManagerPro prefab, names the clone like the prefab, then removes itself.
 */
using UnityEngine;

public class InstanceIapManager : MonoBehaviour {

	public GameObject iapManagerPro;

	void Awake ()
	{
		GameObject iapmanager = Instantiate (iapManagerPro);
		iapmanager.name = iapManagerPro.name;

		Destroy (this.gameObject);
	}
}
