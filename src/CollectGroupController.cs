/*
 * Collects its child collectibles and switches on their colliders and animators when setAnim(true)
 * is called. Once visible is true, every later call returns at once.
 */
using UnityEngine;

public class CollectGroupController : MonoBehaviour {

	public CollectiblesController[] collects;
	public bool visible;
	private void Start() {
		collects = GetComponentsInChildren<CollectiblesController>();
	}

    public void setAnim(bool value) {
        if (visible) return;

        visible = value;

		for (int i = 0; i < collects.Length; ++i) {
			// An entry is null once that collected item has destroyed itself.
			if (collects[i] != null) {
				collects[i].GetComponent<Collider2D>().enabled = value;
                collects[i].GetComponent<Animator>().enabled = value;
			}
		}
    }

}
