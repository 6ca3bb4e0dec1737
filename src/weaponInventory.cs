/*
 * Inventory screen that picks which rifle fills slot 0 and which pistol fills slot 1 of the
 * player's WeaponHandler, matching them by WeaponType int. Each change swaps the list entry and
 * equips the new weapon if that slot is in hand. It then refreshes the item highlights and saves
 * the slots back to GameManager through CheckCurrentWeapon.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class weaponInventory : MonoBehaviour {
    public Canvas inventoryCanvas;

    public List<Weapon> weaponListRifle = new List<Weapon>();
    public List<Weapon> weaponListPistol = new List<Weapon>();
    public List<inventoryItem> items= new List<inventoryItem>();
    public Sprite choosenItem;
    public Sprite unchoosenItem;
    public Weapon choosenWeapon, previousWeapon;
    public bool inventoryIsOpened;
    public void Start()
    {
        // Restores the saved weapon types when the scene starts. The pistol is read first, since
        // setting the rifle saves both slots.
        int secondWeapon = GameManager.Instance.secondWeapon;
        SetWeaponRifle(GameManager.Instance.firstWeapon);
        SetWeaponPistol(secondWeapon);
    }
    public void SetWeaponRifle(int wpnType)
    {
        // Every rifle whose type matches is applied in turn; a type with no match leaves the slot
        // as it was.
        foreach(Weapon wpn in weaponListRifle)
        {
            if((int)wpn.weaponType == wpnType)
            {
               // The slot index is read before the slot is replaced. SetWeapon is called only when
               // the player holds slot 0, or the knife in its place; otherwise only the list entry
               // changes.
               int current_ind = SceneController.Instance._playerController.WeaponHandler.weaponList
                    .IndexOf(SceneController.Instance._playerController.WeaponHandler.GunInHand);
                Weapon curr_wpn = wpn;
                SceneController.Instance._playerController.WeaponHandler.weaponList[0] = wpn;
                if(current_ind == 0)
                {
                    SceneController.Instance._playerController.WeaponHandler.SetWeapon(curr_wpn);
                    wpn.gameObject.SetActive(true);
                }
            }
        }
        CheckCurrentWeapon();
    }
    public void SetWeaponPistol(int wpnType)
    {
        foreach (Weapon wpn in weaponListPistol)
        {
            if ((int)wpn.weaponType == wpnType)
            {
                // Same steps as the rifle path, for slot 1 and the pistol list.
                int current_ind = SceneController.Instance._playerController.WeaponHandler.weaponList
                    .IndexOf(SceneController.Instance._playerController.WeaponHandler.GunInHand);
                Weapon curr_wpn = wpn;
                SceneController.Instance._playerController.WeaponHandler.weaponList[1] = wpn;
                if (current_ind == 1)
                {
                    SceneController.Instance._playerController.WeaponHandler.SetWeapon(curr_wpn);
                    wpn.gameObject.SetActive(true);
                }
            }
        }
        CheckCurrentWeapon();
    }
    public void CheckCurrentWeapon()
    {
        

        WeaponHandler wpnHandler = SceneController.Instance._playerController.WeaponHandler;
        foreach(inventoryItem item_in_inventory in items)
        {
            // All items are reset first, so only items that match a weapon now in the slots keep
            // the chosen sprite. For example, slots holding types 2 and 5 mark items 2 and 5.
            item_in_inventory.GetComponent<Image>().sprite = unchoosenItem;
        }
        foreach(Weapon wpn in wpnHandler.weaponList)
        {
            foreach(inventoryItem item_in_inventory in items)
            {
                if(item_in_inventory.weaponType == wpn.weaponType)
                {
                    item_in_inventory.GetComponent<Image>().sprite = choosenItem;
                }
            }
        }
        // Saving here makes every slot change and every inventory toggle persist to GameManager.
        wpnHandler.SaveWeaponSettings();
    }
    public void openInventory()
    {
        // The highlights are refreshed on both opening and closing, and the canvas follows the
        // flag.
        inventoryIsOpened = !inventoryIsOpened;

        CheckCurrentWeapon();      
        if (inventoryIsOpened)
        {
            inventoryCanvas.enabled = true;
        }
        else
        {
            inventoryCanvas.enabled = false;
        }
    }
}
