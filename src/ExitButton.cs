/*
 * Quits the application when a UI event calls Exit; the Unity editor ignores this call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitButton : MonoBehaviour {

	public void Exit () {

		Application.Quit();
	}


}
