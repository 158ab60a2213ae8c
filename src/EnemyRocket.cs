/*
 * Gives a non-steering enemy rocket a smoke trail on each activation. On touching the object
 * tagged Player it applies damage, leaves the trail to fade detached for one second, spawns a
 * pooled explosion and deactivates itself.
 */
using UnityEngine;

public class EnemyRocket : MonoBehaviour {

	public int damage;
	public GameObject trail;
	public GameObject explosion;
	
	void OnEnable(){
			GameObject tr = Instantiate(trail, this.transform.position, trail.transform.rotation);
			tr.transform.SetParent(this.transform);
			tr.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
	}

	private void Start() {
		Transform trailChild = this.transform.Find("Enemy_rocket_smoke_trail(Clone)"); 
		// Start follows the first OnEnable, so the first trail is removed here; later
		// reactivations keep their trail.
		Destroy(trailChild.gameObject);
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
	
	public void Explode()
    {
        PoolManager.instance.ReuseObject(explosion, transform.position, transform.rotation);
        gameObject.SetActive(false);
    }
}
