/*
 * Drives an enemy machine-gun attack from a randomly chosen prop. PlayProps shows the prop and its
 * canvas, plays the reload sound and waits. It then starts fire, or hides everything if the player
 * is invisible to enemies. fire waits again, starts Shooting and plays ten muzzle flashes.
 * Shooting drops shot_count hits along the ground and then hides the prop. The prop field is
 * shared by these coroutines and cleared when the sequence ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyPropController : MonoBehaviour {

	public Animator _animator;
	public ParticleSystem fire_effect;
	private Renderer fire_renderer;
	
	public float damage;
	public GameObject mashingun;
	public int shot_count;
	public float shotOffestX;
	public float radius;
	public LayerMask layer;

	public float delayToOpenFire;
	public List<Material> flash_materials = new List<Material>();


	public GameObject prop;
	public Canvas enemyPropsCanvas;

	public List<GameObject> props = new List<GameObject>();

	// Use this for initialization
	void Start () {
		// Damage is read from the shared values that the difficulty setting writes.
		damage = ResourcesController._Instance.MashinegunDamage;
	}
	
	public GameObject GetRandomdProp() {
		return props[Random.Range(0, props.Count)];
	}

	/// <summary>
	/// Started by name from BombingController. While the player is invisible to enemies, firing is
	/// skipped and the prop is hidden again.
	/// </summary>
	IEnumerator PlayProps() {
		// The animator, particle system and renderer are looked up on the chosen prop each time,
		// because each prop carries its own.
		prop = GetRandomdProp();
		_animator = prop.GetComponent<Animator>();
		fire_effect = prop.GetComponentInChildren<ParticleSystem>();
        fire_renderer = fire_effect.GetComponent<Renderer>();

		prop.SetActive(true);
		enemyPropsCanvas.enabled = true;

        // Play Sound
		SoundManager.Instance.effectSource.PlayOneShot(ResourcesController._Instance.mashinGunReload);

		yield return new WaitForSeconds(delayToOpenFire);
		if (!GameManager.Instance.InvisibleForEnemy) {
		    StartCoroutine("fire", 0.1f);
	    } else {
		    prop.SetActive(false);
		    prop = null;
		    enemyPropsCanvas.enabled = false;
	    }
	}

	IEnumerator playSoundEffect() {
		yield return new WaitForSeconds(ResourcesController._Instance.mashinGunReload.length);
        SoundManager.Instance.effectSource.PlayOneShot(ResourcesController._Instance.mashinGunReload);
	}
	IEnumerator fire(float delay) {
        // This is a second wait of delayToOpenFire. The first shot therefore lands about twice
        // that delay plus 0.1 s after PlayProps starts.
        yield return new WaitForSeconds(delayToOpenFire);
        StartCoroutine("Shooting", 0.1f);
		
		// Ten flashes 0.1 s apart give about one second of visual fire, whatever shot_count is.
		for (int i = 0; i < 10; i++) {
		  yield return new WaitForSeconds(delay);
		  // Меняем материал, делаем вспышку, воспроизводим анимацию выстрела, запускаем эффект дыма из рта.
		 	fire_renderer.material = flash_materials[Random.Range(0, flash_materials.Count)];
		    _animator.SetTrigger("fire");
		    fire_effect.Play();
	    }
	}

	IEnumerator Shooting(float delay) {
		
		Vector3 pos = Vector3.zero;
		for (int i = 0; i < shot_count; i++) {
			yield return new WaitForSeconds(delay);
			// The aim point is fixed on the first shot: the player's y if grounded, otherwise the
			// last ground y, both 4 units left of the player. Later shots only move x. For
			// example, with the player at x 10, shotOffestX 1.5 and shot_count 3, the hits fall at
			// x 6, 7.5 and 9.
			if (pos == Vector3.zero && SceneController.Instance._playerController.IsGrounded()) {
				pos = new Vector3(PlayerPosition.position.x - 4, PlayerPosition.position.y, 0);
			} else if (pos == Vector3.zero){
				pos = new Vector3(PlayerPosition.position.x - 4, SceneController.Instance._playerController.lastGroudPosition.y, 0);
			}

			SoundManager.Instance.PlayOneShot(ResourcesController._Instance.mashingun);

			Quaternion rot = Quaternion.Euler(0,0,0);
			GameObject obj = Instantiate(mashingun, pos, rot);
			ExplosionDamage(pos, radius);
			Destroy(obj, 1);
			pos.x += shotOffestX;
		}

		// The prop stays up one second after the last shot, then it and the canvas are hidden.
		yield return new WaitForSeconds(1);
		prop.SetActive(false);
		prop = null;
		enemyPropsCanvas.enabled = false;
	}

    void ExplosionDamage(Vector2 center, float radius) {
		// Every collider on the layer within the radius gets TakeDamage, and those without that
		// method are ignored.
		Collider2D[] hitColliders = Physics2D.OverlapCircleAll(center, radius, layer);
		int i = 0;
		while (i < hitColliders.Length) {
			hitColliders[i].SendMessage("TakeDamage", damage, SendMessageOptions.DontRequireReceiver);
			i++;
		}
	}

}
