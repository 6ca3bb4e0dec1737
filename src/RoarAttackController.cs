/*
 * IAttack for MyEnemyController. Each fixed step it checks the distance to the player, sets
 * playerIsNear and requests the attack state. Attack restarts the attack clip and turns toward the
 * player. OnStateCycle, called by the enemy during attack, deals damage once per clip loop,
 * restarts the clip at its end, and returns to patrol when the player leaves.
 */
using UnityEngine;

public class RoarAttackController : MonoBehaviour, IAttack {
    public MyEnemyController enemy;

    // Use this for initialization
    void Start()
    {

        enemy = GetComponent<MyEnemyController>();
    }

    // The distance is checked every step while the enemy controller runs.
    void FixedUpdate()
    {
        if (enemy.enabled)
        {
            PlayerDistanceControl();
        }
    }

    public void Attack()
    {
        enemy._animator.Play("attack", -1, 0f);
        enemy._movementSettings.velocity = Vector2.zero;

        if (enemy._transform.position.x >= PlayerPosition.position.x && enemy._movementSettings.facingRight)
        {
            enemy.Flip();
        }

        if (enemy._transform.position.x < PlayerPosition.position.x && !enemy._movementSettings.facingRight)
        {
            enemy.Flip();
        }
        
    }

    public void OnStateCycle()
    {
        // Damage lands in the window from attackTimeToCheckHit up to 1. With 0.5, it lands on the
        // first step past halfway, and clearing canAttack limits it to one hit per loop.
        if (enemy._animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= enemy.attackTimeToCheckHit && enemy.canAttack && enemy.playerIsNear)
        {
            if (enemy._animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
            {
                SceneController.Instance._playerController.TakeDamage(25);
                enemy.canAttack = false;
            }

        }

        if (enemy._animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            // A zero-length crossfade to normalized time 0 restarts the clip and re-arms the hit.
            enemy._animator.CrossFade("attack", 0, -1, 0);
            
            enemy.canAttack = true;
        }

        if (!enemy.playerIsNear)
        {
            enemy.OnStateChange(MyEnemyController.CharacterStates.patrol);
        }
    }



    public void PlayerDistanceControl()
    {
        if (enemy._currentState == MyEnemyController.CharacterStates.hit || enemy._currentState == MyEnemyController.CharacterStates.death)
        {
            return;
        }

        if (Vector2.Distance(enemy._transform.position, PlayerPosition.position) <= enemy.distanceToAttack)
        {
            enemy.playerIsNear = true;
            enemy.OnStateChange(MyEnemyController.CharacterStates.attack);

            // _currentState still holds the pre-attack state on the entry step, so this re-enables
            // the canAttack that OnStateChange just cleared.
            if (enemy._currentState != MyEnemyController.CharacterStates.attack)
            {
                enemy.canAttack = true;
            }
        }
        else
        {
            enemy.playerIsNear = false;
        }
    }
}
