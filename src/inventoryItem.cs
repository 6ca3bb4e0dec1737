using UnityEngine;

public class inventoryItem : MonoBehaviour {

    /// <summary>
    /// Matched against the handler's weapon types to mark this item as chosen.
    /// </summary>
    public Weapon.WeaponType weaponType;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
