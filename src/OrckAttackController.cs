/*
 * A melee enemy attack. PlayerDistanceControl marks the player as near and requests the attack
 * state within distanceToAttack. Attack restarts the attack clip, stops movement and turns the
 * enemy toward the player. OnStateCycle deals 25 damage at most once per swing, loops the clip,
 * and returns the enemy to patrol when the player moves away.
 */
using UnityEngine;

public class OrckAttackController : MonoBehaviour, IAttack {
	public MyEnemyController enemy;

    
	// Use this for initialization
	void Start () {
		enemy = GetComponent<MyEnemyController>();
	}

	// The distance is checked every step while the enemy controller runs (a dormant enemy waits).
	void FixedUpdate () {
		if (enemy.enabled) PlayerDistanceControl();
	}

	public void Attack() {
		enemy._animator.Play("attack", -1, 0f);
        enemy._movementSettings.velocity = Vector2.zero;
        
        // Flip is called only when the facing disagrees with the player's side. Standing exactly
        // at the player's x counts as the player being to the left.
        if (enemy._transform.position.x >= PlayerPosition.position.x && enemy._movementSettings.facingRight) {
            enemy.Flip();
        }
        if (enemy._transform.position.x < PlayerPosition.position.x && !enemy._movementSettings.facingRight) {
            enemy.Flip();
        }
	}

	public void OnStateCycle() {
        // Damage lands only between attackTimeToCheckHit and the end of the clip, and never on a
        // jumping or falling player. Clearing canAttack limits each swing to one hit. For example,
        // with attackTimeToCheckHit 0.5 the hit can only land in the second half of the clip.
        if (enemy._animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= enemy.attackTimeToCheckHit) {
            if (enemy._animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f  && enemy.canAttack && enemy.playerIsNear && 
				SceneController.Instance._playerController.currentState != MyPlayerController.CharacterStates.jump &&
				SceneController.Instance._playerController.currentState != MyPlayerController.CharacterStates.falling) {
                 
                SceneController.Instance._playerController.TakeDamage(25);
                enemy.canAttack = false;
            }
        }

        // At the end of the clip the attack restarts from its first frame and canAttack is
        // re-armed for the next swing.
        if (enemy._animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1) {
			enemy._animator.CrossFade("attack", 0, -1, 0f);
			enemy.canAttack = true;
        }

		if (!enemy.playerIsNear) {
            enemy.OnStateChange(MyEnemyController.CharacterStates.patrol);
        }
	}

    public void PlayerDistanceControl() {
        // Hit and death states return early, so a nearby player cannot replace them with attack.
        if (enemy._currentState == MyEnemyController.CharacterStates.hit || enemy._currentState == MyEnemyController.CharacterStates.death) return;

        if (Vector2.Distance(enemy._transform.position, PlayerPosition.position) <= enemy.distanceToAttack) {
            enemy.playerIsNear = true;
            enemy.OnStateChange(MyEnemyController.CharacterStates.attack);

            if (enemy._currentState != MyEnemyController.CharacterStates.attack)
                enemy.canAttack = true;
        } else {
            enemy.playerIsNear = false;
        }
    }
	
}
