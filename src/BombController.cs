/*
 * A bomb that explodes once when it touches Ground. It spawns a hit effect and sends TakeDamage to
 * every collider on the player layer within its radius. It then shakes the camera, plays the
 * explosion sound and destroys itself 0.1 s later. Its damage comes from the shared resource
 * settings at Start.
 */
using UnityEngine;

public class BombController : MonoBehaviour {

	public GameObject hitEffect;
	public LayerMask player;
	public bool HasWorked;
	public float radius;
	public float damage;
    
	private void Start() {

		damage = ResourcesController._Instance.BombDamage;
	}
	private void OnTriggerEnter2D(Collider2D col) {
		if (col.CompareTag ("Ground")) {
			// HasWorked stops a second explosion if another Ground trigger fires during the 0.1 s
			// before the bomb is destroyed.
			if (!HasWorked) {
				HitEffect ();
				HasWorked = true;
				Destroy (this.gameObject, 0.1f);
			}
		}
	}

	public void HitEffect() {
		Quaternion rot = Quaternion.Euler (0, 0, 0);
		Vector3 _pos = new Vector3 (transform.position.x, transform.position.y, 0);
		GameObject eff = Instantiate (hitEffect, _pos, rot);

		ExplosionDamage (transform.position, radius);

		SceneController.Instance.cameraEffect.SetEffectTrigger ();
		SoundManager.Instance.effectSource.PlayOneShot(ResourcesController._Instance.explode);
		Destroy (eff, 2);
	}

	void ExplosionDamage(Vector2 center, float radius) {
		Collider2D[] hitColliders = Physics2D.OverlapCircleAll(center, radius, player);
		int i = 0;
		while (i < hitColliders.Length) {
             // DontRequireReceiver lets colliders without a TakeDamage method pass without an
             // error.
             hitColliders[i].SendMessage("TakeDamage", damage, SendMessageOptions.DontRequireReceiver);
			i++;
		}
	}

}
