/*
 * Caches the main camera's Animator and the ControlGame component of the object named ControlGame
 * in Start, so both public methods need Start to have run.
 */
using UnityEngine;

public class GoFinish : MonoBehaviour {

	GameObject control;
	ControlGame controlGame;
	Camera cam;
	Animator animatorCam;
	
	// Use this for initialization
	void Start ()
	{
		cam = Camera.main;
		animatorCam = cam.GetComponent<Animator>();
		
		control = GameObject.Find("ControlGame");
		controlGame  = control.GetComponent<ControlGame>();
	}
	
	public void ActiveScore ()
	{
		controlGame.FinishGame();
	}

	public void ActiveFrontCam() {
		animatorCam.SetBool("Front", true);
	}
}
