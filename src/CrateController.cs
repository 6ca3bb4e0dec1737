/*
 * A crate that breaks on player contact. It spawns each listed particle effect at its position,
 * gives each effect the lower Ground objects as collision planes, and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrateController : MonoBehaviour {

	public List<GameObject> effects;
	public bool open;
	public float delay_before_destroy;
	GameObject[] collisions;

	private void OnTriggerEnter2D(Collider2D coll) {
		if (coll.CompareTag("Player") && !open) {
			Open();
		}
	}
	// Used for initialization
	void Start () {
		// Ground objects are gathered once here, so grounds that appear later are never used as
		// planes.
		collisions = GameObject.FindGameObjectsWithTag("Ground");
	}

	private void Open() {
		foreach (GameObject obj in effects) {
			Vector3 pos = new Vector3(transform.position.x, transform.position.y, 0);
			Quaternion rot = Quaternion.Euler(-90, 0, 0);
			GameObject effect_stuff = Instantiate(obj, pos, rot);
			for (int i = 0; i < collisions.Length; i++) {
				// Only grounds below the effect are set, and each one keeps its index in the
				// Ground array as its plane slot.
				if (collisions[i].GetComponent<Transform>().position.y < effect_stuff.transform.position.y)
					effect_stuff.GetComponent<ParticleSystem>().collision.SetPlane(i,collisions[i].GetComponent<Transform>());
			}
			Destroy(effect_stuff, delay_before_destroy);
		}
		open = true;
		Destroy(gameObject);
	}
}
