/*
 * A ranged enemy attack. Attack plays the shoot animation and fires one projectile from the hand
 * with a random muzzle flash. It also stops the enemy and schedules canAttack to return after
 * delayFire. The enemy's facing selects the projectile rotation, the velocity sign and the flash
 * mirroring. OnStateCycle sends the enemy back to idle near the end of the shoot animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoblinAttackController : MonoBehaviour, IAttack {

    public MyEnemyController enemy;
	public float speed_projectile;

    public ParticleSystem fire_effect;
    private Renderer fire_renderer;
    public List<Material> flash_materials = new List<Material>();

    [SerializeField]
	public Weapon _weapon = new Weapon();

	[System.Serializable]
	public class Weapon {
		public GameObject hand;
		public bool reload;
		public float delayBullet;
		public float delayFire;
		public GameObject projectile;
	}

	// Use this for initialization
	void Start () {
        enemy = GetComponent<MyEnemyController>();
        fire_renderer = fire_effect.GetComponent<Renderer>();
		// The fire delay is read once here, so it keeps the value from this moment.
		_weapon.delayFire = ResourcesController._Instance.GetDelayEnemieFire();
	}

	public void Attack() {
        enemy._animator.SetTrigger("shoot");
		// This only sets canAttack back to true; nothing in this class sets it to false.
		StartCoroutine("SetCanAttackTrue");
		attack_2();

		// Both the movement setting and the rigidbody velocity are zeroed, so the enemy stands
		// still while it shoots.
		enemy._movementSettings.velocity = Vector2.zero;
		enemy._rigidbody.velocity = Vector2.zero;
	}

	IEnumerator SetCanAttackTrue() {
		yield return new WaitForSeconds(_weapon.delayFire);
		enemy.canAttack = true;
	}

	void attack_2() {
        SoundManager.Instance.PlaySingle(ResourcesController._Instance.enemyFire);
		Vector3 pos = new Vector3(_weapon.hand.transform.position.x, _weapon.hand.transform.position.y, 0);
		// Facing right uses a 180-degree rotation, a positive velocity and an unmirrored flash;
		// facing left uses no rotation, a negative velocity and a flash mirrored on x.
		Quaternion rot = enemy._movementSettings.facingRight ? Quaternion.Euler (0, 0, 180) : Quaternion.Euler(0, 0, 0);

        fire_renderer.material = flash_materials[Random.Range(0, flash_materials.Count)];
        fire_effect.transform.localScale = enemy._movementSettings.facingRight ? new Vector3(1, 1, 1) : new Vector3(-1, 1, 1);
        fire_effect.Play();
            
		GameObject obj = Instantiate(_weapon.projectile, pos, rot);
		// Задаем скорость вектора осовно от того в какую сторону смотрит моб
		obj.GetComponent<projectileController>().velocity = enemy._movementSettings.facingRight ? new Vector2 (speed_projectile, 0) : new Vector2 (-speed_projectile, 0);

	}

	public void OnStateCycle() {
		// A normalized time of 0.9 ends the state slightly before the clip finishes.
		if (enemy._animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f) {
			enemy.OnStateChange(MyEnemyController.CharacterStates.idle);
		}
	}
}
