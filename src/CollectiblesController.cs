/*
 * A coin, gem or potion that the player collects once through its trigger. Coins and gems add
 * their value to the scene total at Start. When picked up they add score and 5 health, while a
 * Potion-tagged object adds its value as health. The collider follows visibility, and becoming
 * visible also wakes the parent group.
 */
using UnityEngine;

public class CollectiblesController : MonoBehaviour {

    public enum ItemType {coin, gem, potion}

    public GameObject effect;
    public bool IsTaken; // не взят ли предмет
    public int value;
    public Collider2D _col;
    public CollectGroupController groupController;
    public ItemType itemType;


    private void Start() {
        _col = GetComponent<Collider2D>();

        // Potions return here, before the scene total and the group lookup, so they never count
        // toward totalItemsInScene and never wake a group.
        if (itemType == ItemType.potion) return;

        SceneController.Instance.totalItemsInScene += value;

        groupController = GetComponentInParent<CollectGroupController>();
    }

    public void ItemWasTaken() {
        Vector3 pos = new Vector3(transform.position.x, transform.position.y, 0);
        Quaternion rot = Quaternion.Euler(-90, 0, 0);

		// The branch depends on the tag, not on itemType, so a potion heals by its value only if
		// it also carries the Potion tag.
		if (gameObject.CompareTag("Potion")) {
			SceneController.Instance._playerController.AddHealth(value);
		} else {
            SceneController.Instance.AddScore(value);
			SceneController.Instance._playerController.AddHealth(5);
        }

        PlaySound();

        GameObject obj = Instantiate(effect, pos, rot);
        Destroy(obj, 1.2f);
        Destroy(this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D col) {
        if (col.CompareTag("Player")) {
            if (!IsTaken) {
                // IsTaken is set before the pickup, so a second trigger entry before the object is
                // destroyed does not collect it twice.
                IsTaken = true;
                ItemWasTaken();
            }
        }
    }

    private void PlaySound() {
        switch (itemType) {
            case ItemType.coin:
                    SoundManager.Instance.PlaySingle(ResourcesController._Instance.pickCoin);
                    break;
            case ItemType.potion:
                SoundManager.Instance.PlaySingle(ResourcesController._Instance.pickGem);
                break;
            case ItemType.gem:
                    SoundManager.Instance.PlaySingle(ResourcesController._Instance.pickGem);
                    break;
        }
    }

    private void OnBecameVisible() {
        _col.enabled = true;
			// Смена анимации данного объекта
		if (groupController != null) {
			groupController.setAnim(true);
		}
	}

    private void OnBecameInvisible() {
        _col.enabled = false;
    }
}
