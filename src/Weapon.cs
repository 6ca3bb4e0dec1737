/*
 * Fire picks a random muzzle-flash texture, mirrors and plays the fire effect, and spends one clip
 * round. It then starts a coroutine that spawns the bullet after delay and reveals its sprite
 * after a second delay. IsShooting stays true from Fire until that coroutine ends, roughly twice
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour 
{
    public Transform bulletSpawn;
    public ParticleSystem fire_effect;
    public List<Texture2D> flash_sprites = new List<Texture2D>();
    public Material flash_material;
    public GameObject _bullet;

    public bool IsShooting;

    public float speed;
    public float delay;
    public float reload_delay;
    public float delay_between_shots;

    public int bullets_in_queue = 1;

    public enum WeaponType {none, thompson, ppsh, tt, knife, nagan, mp40, luger, colt, g43 };
    public WeaponType weaponType;

    public int ClipAmmo;
    public int MaxAmmo;

    public int Damage;

    public void Fire(bool facing_right) 
    {
        IsShooting = true;
        // The integer overload of Random.Range excludes its upper bound, so any index from 0 to
        // Count-1 can be picked.
        flash_material.mainTexture = flash_sprites[Random.Range(0, flash_sprites.Count)];
        fire_effect.transform.localScale = facing_right ? new Vector3(1, 1, 1) : new Vector3(-1, 1, 1);
        fire_effect.Play();
        ClipAmmo--;
        StartCoroutine("fire_coroutine", facing_right);
    }

    public void Reload()
    {

    }

    IEnumerator fire_coroutine(bool facing_right) 
    {
        Vector3 pos;
        Quaternion rot;

        yield return new WaitForSeconds(delay);

        pos = new Vector3(bulletSpawn.transform.position.x, bulletSpawn.transform.position.y, 0);
        // Facing left turns the bullet 180 degrees about Z and gives it negative X speed.
        rot = facing_right ? Quaternion.Euler(0, 0, 0) : Quaternion.Euler(0, 0, -180);

        var obj = Instantiate(_bullet, pos, rot);
        obj.GetComponent<projectileController>().velocity = facing_right ? new Vector2(speed, 0) : new Vector2(-speed, 0);

        yield return new WaitForSeconds(delay);
        // The bullet may be destroyed during the second wait, hence the check before showing its
        // sprite.
        if (obj != null)
        {
            obj.GetComponent<SpriteRenderer>().enabled = true;
        }
        IsShooting = false;
    }
    IEnumerator fire_knife_coroutine(float delayKnife)
    {
        
        yield return new WaitForSeconds(delayKnife);
        
        IsShooting = false;
    }
}
