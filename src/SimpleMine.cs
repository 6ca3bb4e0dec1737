/*
 * A one-shot trap that explodes when the player or an ally enters its 2D trigger. It spawns a
 * short-lived blast effect, plays an explosion sound, deals damage and then removes itself.
 */
using UnityEngine;

public class SimpleMine : MonoBehaviour
{
    public GameObject boomEffect;
    public bool HasWorked;
    public float damage;

    void Start()
    {
        // This overwrites any value set in the inspector, so the mine's damage always comes from
        // the shared resource settings.
        damage = ResourcesController._Instance.SimplyMineDamage;
    }


    public void HitEffect()
    {
        // Z is forced to 0 so the blast sits on the 2D plane, and each copy is removed after 2
        // seconds.
        var pos = new Vector3(transform.position.x, transform.position.y, 0);
        var rot = Quaternion.Euler(0, 0, 0);
        var boom_obj = Instantiate(boomEffect, pos, rot);
        Destroy(boom_obj, 2);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // HasWorked latches on the first qualifying contact, because the mine lingers 0.1 seconds
        // before destruction. Only the player branch records a death type and shakes the camera.
        if(col.CompareTag("Player") && !HasWorked) 
        {
            HasWorked = true;
            HitEffect();
            SceneController.Instance._playerController.deathType = MyPlayerController.DeathType.enemy;
            SceneController.Instance._playerController.TakeDamage(damage);
			SoundManager.Instance.effectSource.PlayOneShot (ResourcesController._Instance.explode);
            SceneController.Instance.cameraEffect.SetEffectTrigger();
            Destroy(gameObject, 0.1f);
        }

        if (col.CompareTag("Ally") && !HasWorked)
        {
            HasWorked = true;
            HitEffect();
            SoundManager.Instance.effectSource.PlayOneShot(ResourcesController._Instance.explode);
            col.GetComponent<AllyController>().TakeDamage(damage);
            Destroy(gameObject, 0.1f);
        }
    }
}
