/*
 * A chest that opens the first time the player enters its trigger. It swaps to the open sprite,
 * spawns an effect for 1.2 s and plays the pick sound. Its collider is enabled only while a camera
 * sees it.
 */
using UnityEngine;

public class ChestController : MonoBehaviour {

	public bool open;
    public Sprite open_chest;
    public SpriteRenderer _render;
	public GameObject effect;
	public Collider2D _col;

	private void Awake() {
        _render = GetComponent<SpriteRenderer>();
		_col = GetComponent<Collider2D>();
	}


    private void OnTriggerEnter2D(Collider2D coll) {
        if (coll.CompareTag("Player") && !open) {
            Open();
        }

		

    }

    private void Open() {
		_render.sprite = open_chest;
        Vector3 pos = new Vector3(transform.position.x, transform.position.y, 0);
		Quaternion rot = Quaternion.Euler(-90, 0, 0);
        GameObject obj = Instantiate(effect, pos, rot);
        Destroy(obj, 1.2f);
		// The open flag makes later trigger entries skip Open.
		open = true;

        SoundManager.Instance.PlaySingle(ResourcesController._Instance.pickChest);
	}

	private void OnBecameVisible() {
		_col.enabled = true;
	}
	private void OnBecameInvisible() {
		_col.enabled = false;
	}
}
