/*
 * Holds the player's weapon slots and drives switching, firing and reloading through the Animator,
 * the sound manager and per-weapon coroutines. Start equips the slot saved in GameManager.
 * ChangeWeapon cycles through weaponList, while SetWeapon and SetWeaponKnife swap directly; each
 * of them raises isChangingWeapon and starts a timer that clears it after changingWeaponDelay. The
 * knife keeps the gun it displaced in previousWeapon, and SaveWeaponSettings writes the slot
 * contents and the slot in hand back to GameManager.
 */
using System.Collections;
using UnityEngine;

public class WeaponHandler : MonoBehaviour
{
    public bool isReloading, isChangingWeapon;
    public float changingWeaponDelay;
    public GameObject weapon_hand;
    public Weapon currentWeapon;
    public Animator _anim;
    /// <summary>
    /// Animator parameter hash computed once, so EquipWepon and UnEquipWepon avoid string lookups.
    /// </summary>
    public int weaponTypeID = Animator.StringToHash("weaponType");
    public CharacterSoundManager _charSound;
    public float knifeAttackDistance;
    public Weapon knife;
    public Weapon previousWeapon;
    public System.Collections.Generic.List<Weapon> weaponList = new System.Collections.Generic.List<Weapon>();
    // Use this for initialization
    void Start ()
    {
        _anim = GetComponent<Animator>();
        _charSound = GetComponent<CharacterSoundManager>();
        // SetWeapon deactivates currentWeapon first, so a weapon must already be assigned before
        // Start, and the saved index must be a valid slot of weaponList.
        SetWeapon(weaponList[GameManager.Instance.choosenWeapon]);
    }
    /// <summary>
    /// Clears isChangingWeapon after the delay. Callers start this before setting the flag, which
    /// works because the coroutine pauses at its first wait before it touches the flag.
    /// </summary>
    public IEnumerator startWeaponChanging()
    {
        yield return new WaitForSeconds(changingWeaponDelay);
        isChangingWeapon = false;
    }
    public void FireCurrentWeapon(bool facing_right)
    {
        switch (currentWeapon.weaponType)
        {
            case Weapon.WeaponType.knife:
                
                // Knife hits are instant: a ray from the player's rayPoint, pointing left or right
                // by facing, reaching up to knifeAttackDistance and masked by the player's
                // attackLayer.
                RaycastHit2D hitInfo = Physics2D.Raycast(SceneController.Instance._playerController.rayPoint.position,
                    facing_right? Vector3.right:Vector3.left,knifeAttackDistance, SceneController.Instance._playerController.attackLayer);
               
                _anim.SetTrigger("shoot");
                currentWeapon.IsShooting = true;
                // Stopping and then starting by name restarts the knife's cooldown coroutine, with
                // delay_between_shots as its argument.
                currentWeapon.StopCoroutine("fire_knife_coroutine");
                currentWeapon.StartCoroutine("fire_knife_coroutine", currentWeapon.delay_between_shots);
                _charSound.PlaySingle(ResourcesController._Instance.playerAttack_1);
                if(hitInfo.collider!=null && hitInfo.collider.CompareTag("Enemy"))
                {
                    // Any enemy struck takes a flat 100 damage; a miss or a hit on a non-enemy
                    // only plays the swing.
                    hitInfo.collider.GetComponent<MyEnemyController>().TakeDamage(100);
                }
                break;

            default:

                // Guns fire only when not already shooting; the shot itself waits inside
                // fire_one_shot.
                if (!currentWeapon.IsShooting)
                {
                    StartCoroutine("fire_one_shot", facing_right);
                }
                break;
        }
    }

    /// <summary>
    /// Fires bullets_in_queue shots, each after delay_between_shots. Animation and sound play on
    /// every step, but Fire runs only while the weapon is not shooting. For example, 3 bullets with
    /// a 0.1 s delay span 0.3 s.
    /// </summary>
    IEnumerator _queue(bool facing_right)
    {
        int i = 0;
        while(i < currentWeapon.bullets_in_queue)
        {
            yield return new WaitForSeconds(currentWeapon.delay_between_shots);
            _anim.SetTrigger("shoot");
            _charSound.PlaySingle(ResourcesController._Instance.fireRifle);
            if (!currentWeapon.IsShooting)
            {
                currentWeapon.Fire(facing_right);
            }
            i++;
        }
    }

    IEnumerator fire_one_shot(bool facing_right)
    {
        // IsShooting is checked again after the wait; the trigger and sound still play even if
        // that check blocks the shot.
        yield return new WaitForSeconds(currentWeapon.delay_between_shots);
        _anim.SetTrigger("shoot");
        _charSound.PlaySingle(ResourcesController._Instance.fireRifle);
        if (!currentWeapon.IsShooting)
        {
            currentWeapon.Fire(facing_right);
        }
    }

    /// <summary>
    /// Stores slot contents as WeaponType ints and needs at least two slots. While the knife is
    /// out, choosenWeapon is the slot of the gun it replaced.
    /// </summary>
    public void SaveWeaponSettings()
    {
        GameManager.Instance.firstWeapon =(int) weaponList[0].weaponType;
        GameManager.Instance.secondWeapon = (int) weaponList[1].weaponType;
        GameManager.Instance.choosenWeapon = weaponList.IndexOf(GunInHand);
    }
    // The knife stands in for the gun it replaced, so that gun's slot counts as the one in hand.
    public Weapon GunInHand { get { return currentWeapon == knife ? previousWeapon : currentWeapon; } }
    public void ChangeWeapon()
    {
        StartCoroutine("startWeaponChanging");
        isChangingWeapon = true;
        if (currentWeapon)
        {
            // The next slot wraps around: with two slots, index 0 goes to 1 and index 1 goes back
            // to 0.
            int id = weaponList.IndexOf(currentWeapon);
            int nextID =(id + 1) % weaponList.Count;
            Weapon oldWpn = weaponList[id];
            UnEquipWepon(oldWpn);
            currentWeapon = weaponList[nextID];
            EquipWepon(currentWeapon);
        }
        else
        {
            // With nothing equipped, the first slot is taken without activating it or updating the
            // animator.
            currentWeapon = weaponList[0];
        }
        // Every change is written back to GameManager at once.
        SaveWeaponSettings();
    }
    public void SetWeapon(Weapon wpn)
    {
        StartCoroutine("startWeaponChanging");

        isChangingWeapon = true;
        // The outgoing weapon is hidden, and its animator type is overwritten by EquipWepon rather
        // than reset.
        currentWeapon.gameObject.SetActive(false);
        currentWeapon = wpn;
        EquipWepon(currentWeapon);
    }
    public void SetWeaponKnife()
    {
        StartCoroutine("startWeaponChanging");

        isChangingWeapon = true;
        // previousWeapon must already name the gun being replaced. It is hidden but kept, so
        // GunInHand and SaveWeaponSettings still refer to its slot.
        knife.gameObject.SetActive(true);
        previousWeapon.gameObject.SetActive(false);
        currentWeapon = knife;
        EquipWepon(currentWeapon);
    }
    public void EquipWepon(Weapon weapon)
    {
        // The animator gets currentWeapon's type, so callers assign currentWeapon before calling
        // this.
        _anim.SetInteger(weaponTypeID,(int) currentWeapon.weaponType);
        weapon.gameObject.SetActive(true);
    }
    public void UnEquipWepon(Weapon weapon)
    {
        // Type 0 is written to the animator when a weapon is put away.
        _anim.SetInteger(weaponTypeID, 0);
        weapon.gameObject.SetActive(false);
    }
    public IEnumerator Reload(float delay)
    {
        // isReloading stays true for the whole delay. The clip then gains MaxAmmo on top of what
        // it holds, so 5 plus 30 gives 35.
        isReloading = true;
        yield return new WaitForSeconds(delay);
        currentWeapon.ClipAmmo += currentWeapon.MaxAmmo;
        isReloading = false;
    }
    public void AddWeapon()
    {

    }
    public void DropWeapon()
    {

    }
}
