/*
 * Holds one persistent set of tuning values and sound and animation assets for gameplay code,
 * registered in Awake and reached through _Instance. Awake also maps each weapon type to its
 * reload sound, and the getters pick a random list entry so repeated events vary.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourcesController : MonoBehaviour
{

    public float PlayerDamage;
    public float EnemyDamage;
    public float BombDamage;
    public float SimplyMineDamage;
    public float TrapMineDamage;
    public float MashinegunDamage;
    public float AllyHealh;
    /// <summary>
    /// Set by the first Awake; later copies destroy their own object.
    /// </summary>
    private static ResourcesController _instance;
    public AudioClip playerJump;
    public AudioClip playerAttack_1;
    public AudioClip playerHit;
    public AudioClip playerDied;
    public AudioClip playerWon;
    public AudioClip playerDeath;
    public AudioClip fireRifle;
    public AudioClip mashingun;
    public AudioClip explode;
    public AudioClip mashinGunReload;
    public AudioClip pickCoin;
    public AudioClip pickGem;
    public AudioClip pickChest;
    public AudioClip enemyFire;
    public AudioClip EnemyPlane;
    public AudioClip allyGoGo;
    public AudioClip winEffect;
    public AudioClip count;
    public AudioClip trapSound;
    public AudioClip pistolReload;
    public AudioClip rifleReload;
    public List<AudioClip> EnemieDeathSounds = new List<AudioClip>();
    public List<AudioClip> EnemyPhrases = new List<AudioClip>();
    public List<float> DelayEnemieFire = new List<float>();
    public List<float> DelayBombing = new List<float>();
    public Dictionary<Weapon.WeaponType, AudioClip> ReloadClip = new Dictionary<Weapon.WeaponType, AudioClip>();
    public List<AnimationClip> enemyDeaths = new List<AnimationClip>();
    public List<AudioClip> enemyHitSounds = new List<AudioClip>();
    public AudioClip music_1;

    public static ResourcesController _Instance
    {
        get
        {
            if (_instance == null)
            {
                // With nothing registered, each call returns a separate new object that is not
                // stored.
                return new ResourcesController();
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
        }
        DontDestroyOnLoad(this.gameObject);
        // Unity does not show or save dictionaries in the inspector, so this table exists only
        // through these Add calls: thompson gets pistolReload, and the other six types get
        // rifleReload.
        ReloadClip.Add(Weapon.WeaponType.thompson, pistolReload);
        ReloadClip.Add(Weapon.WeaponType.mp40, rifleReload);
        ReloadClip.Add(Weapon.WeaponType.tt, rifleReload);
        ReloadClip.Add(Weapon.WeaponType.ppsh, rifleReload);
        ReloadClip.Add(Weapon.WeaponType.nagan, rifleReload);
        ReloadClip.Add(Weapon.WeaponType.luger, rifleReload);
        ReloadClip.Add(Weapon.WeaponType.colt, rifleReload);
    }

    public AudioClip GetEnemieDeathSound()
    {
        // Random.Range with integers excludes its upper bound, so a list of 3 yields index 0, 1 or
        // 2, and an empty list leaves no valid index. The getters below pick the same way.
        return EnemieDeathSounds[Random.Range(0, EnemieDeathSounds.Count)];
    }

     public AudioClip GetEnemyPhrase()
    {
        return EnemyPhrases[Random.Range(0, EnemyPhrases.Count)];
    }

     public float GetDelayEnemieFire()
    {
        return DelayEnemieFire[Random.Range(0, DelayEnemieFire.Count)];
    }

     public float GetDelayBombing()
    {
        return DelayBombing[Random.Range(0, DelayBombing.Count)];
    }
     public AnimationClip getEnemyDeath()
     {
         return enemyDeaths[Random.Range(0, enemyDeaths.Count)];
     }

     public AudioClip GetEnemyHitSound()
     {
         return enemyHitSounds[Random.Range(0, enemyHitSounds.Count)];
     }
}
