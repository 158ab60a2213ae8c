/*
 * Drives a pooled enemy rocket that flies along its forward axis each physics step and turns
 * toward the object tagged Player until it is within distanceStopRotate, then holds its heading.
 * OnEnable finds the player again and attaches a new smoke trail on each activation. OnDisable
 * clears velocity and target, and a hit on the player deals damage, detaches the trail and
 * deactivates the rocket.
 */
using UnityEngine;

public class EnemyHomingRocket : MonoBehaviour {

	GameObject target;
	public int damage;
	public float speedRocket = 15f;
	float turn = 5f;
	Rigidbody rocketRigidbody;
	public GameObject trail;
	public GameObject explosion;
	public float distanceStopRotate;
	bool lostTarget;
	float dist;
	
	void Awake()
	{
		rocketRigidbody = GetComponent<Rigidbody>();
	}
	void Start() {
		target = GameObject.FindGameObjectWithTag("Player");
		Transform trailChild = this.transform.Find("Enemy_rocket_smoke_trail(Clone)"); 
		// OnEnable runs before Start, so on first activation this removes the trail OnEnable just
		// attached; later reactivations keep theirs.
		Destroy(trailChild.gameObject);
	}
	
	void OnEnable ()
	{
		target = GameObject.FindGameObjectWithTag("Player");
		lostTarget = false;

		//instantiate trail
		GameObject tr = Instantiate(trail, this.transform.position, trail.transform.rotation);
		tr.transform.SetParent(this.transform);
		tr.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
	}
	void FixedUpdate() {
		MoveForward();
		if(!lostTarget && target != null) {
			dist = Vector3.Distance(transform.position, target.transform.position);

			if (dist > distanceStopRotate) {
			RotateToTarget();
			} else {
				// Steering stays off from here until OnEnable resets the flag.
				lostTarget = true;
			}
		}
	}
	
	void MoveForward() {
		rocketRigidbody.velocity = transform.forward * speedRocket;
	}
	
	void RotateToTarget() {
		Quaternion rotGoal = Quaternion.LookRotation(target.transform.position - transform.position);
		// Inside FixedUpdate deltaTime is the fixed step, so with a 0.02 s step and turn 5 each
		// step closes 10% of the remaining angle.
		transform.rotation = Quaternion.Slerp( transform.rotation, rotGoal, Time.deltaTime * turn );
	}
	
	public void Explode ()
	{
		PoolManager.instance.ReuseObject(explosion, transform.position, transform.rotation);
		gameObject.SetActive (false);
	}

	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player")) {
			other.GetComponent<PlayerLive>().TakeDamage(damage);
			DetachTrail();
			Explode();
		}
	}
	
		public void DetachTrail () {
		Transform trailChild = this.transform.Find("Enemy_rocket_smoke_trail(Clone)"); 
		trailChild.transform.SetParent(null);
		Destroy(trailChild.gameObject, 1f);
	}
	
	void OnDisable ()
	{
		rocketRigidbody.velocity = Vector3.zero;
		target = null;
		turn = 5f;
	}
}
