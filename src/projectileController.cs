/*
 * Projectile for player or enemy shots. One impulse pushes it at Start; it damages the first valid
 * target by tag and otherwise blinks out. It removes itself after 1 second, when no camera renders
 * it any more, or on a hit.
 */
using System.Collections;
using UnityEngine;

public class projectileController : MonoBehaviour {
    public GameObject hitEffect;
    public Rigidbody2D _rigid;
    public Vector2 velocity;
    public float damage;
    public SpriteRenderer _renderer;
    public LayerMask layerAttack;
    public shooter currentShooter = shooter.player;
    public enum shooter
    {
        enemy,player
    }
	// Use this for initialization
	void Start ()
    {
        Destroy(gameObject, 1);
        ThrowProjectile();
	}
    public void ThrowProjectile()
    {
        // Impulse mode applies velocity as an instant change of momentum, not as a continuous
        // force.
        _rigid.AddForce(velocity, ForceMode2D.Impulse);
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        switch (currentShooter)
        {
            case shooter.player:
                // Collisions with layers outside layerAttack are ignored. For layer 8 the bit is
                // 256, and the test passes only if the mask has that bit set.
                if ((layerAttack.value & 1 << col.gameObject.layer) != 1 << col.gameObject.layer)
                    return;
                if (col.collider.CompareTag("Enemy"))
                {
                    // Player shots use the shared PlayerDamage, not this projectile's damage
                    // field.
                    col.collider.GetComponent<MyEnemyController>().TakeDamage(ResourcesController._Instance.PlayerDamage);
                    HitEffect();
                    Destroy(gameObject);
                }
                else
                {
                    StartCoroutine("blink");
                }
                break;
            case shooter.enemy:
                if ((layerAttack.value & 1 << col.gameObject.layer) != 1 << col.gameObject.layer)
                    return;
                if (col.collider.CompareTag("Player"))
                {
                    // Enemy shots hit the player with the shared EnemyDamage but hit allies with
                    // this projectile's own damage.
                    col.collider.GetComponent<MyPlayerController>().TakeDamage(ResourcesController._Instance.EnemyDamage);
                    HitEffect();
                    Destroy(gameObject);
                }else if (col.collider.CompareTag("Ally"))
                {
                    col.collider.GetComponent<AllyController>().TakeDamage(damage);
                    HitEffect();
                    Destroy(gameObject);
                }
                else
                {
                    StartCoroutine("blink");
                }
                break;

        }
    }
    public IEnumerator blink()
    {
        // Five on-off cycles of 0.1 s each, about one second in all, run before removal.
        for(int i =0; i < 5; i++)
        {
            _renderer.enabled = false;
            yield return new WaitForSeconds(0.1f);
            _renderer.enabled = true;
            yield return new WaitForSeconds(0.1f);
        }
        DestroyImmediate(gameObject);
    }
    public void HitEffect()
    {
        Vector3 position = new Vector3(transform.position.x, transform.position.y, 0);
        Quaternion rot = Quaternion.Euler(0, 0, 0);
        GameObject spawnedEffect = Instantiate(hitEffect, position,
            rot);
        // The spawned effect is removed after 2 seconds.
        Destroy(spawnedEffect, 2);
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
