/*
 * Runs an endless loop that waits a delay and then, with even odds, either starts the enemy
 * machine-gun prop sequence or sends a bomber plane past the player. The delay is read again from
 * the shared resource settings after each round, so it can change between rounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombingController : MonoBehaviour {

	public GameObject plane;
	public float positionOffsetX;

	public EnemyPropController enemyProps;

	public List<float> offsetX;

	private float GetOffsetX() {
		return offsetX[Random.Range(0, offsetX.Count)];
	}

	void Start () {
		
		StartCoroutine("Bombing", ResourcesController._Instance.GetDelayBombing());
	}

	IEnumerator Bombing (float delay) {
		while (true) {
			yield return new WaitForSeconds(delay);
			
			// The int overload of Random.Range excludes its upper bound, so log is 0 or 1.
			int log = Random.Range(0, 2);   
			if (log == 1) {
				enemyProps.StartCoroutine("PlayProps");
			} else 
				StartCoroutine("Bomb");

		

			delay = ResourcesController._Instance.GetDelayBombing();
		}
	}

	IEnumerator Bomb() {
		yield return null;
			positionOffsetX = GetOffsetX();

		SoundManager.Instance.effectSource.PlayOneShot(ResourcesController._Instance.EnemyPlane);
	

		// The plane appears at a fixed height of 6.8, at the player's x shifted by a random entry
		// from offsetX.
		Vector3 pos = new Vector3(PlayerPosition.position.x + positionOffsetX, 6.8f, 0);
		Quaternion rot = Quaternion.Euler(0, 0, 0);
		GameObject obj = Instantiate(plane, pos, rot);
		
		// A negative offset puts the plane left of the player, so it is set to fly forward and
		// mirrored on x.
		if (positionOffsetX < 0) {
			obj.GetComponent<airplaneController>().currDir = airplaneController.direction.forward;
			Vector3 newScale = new Vector3(-1, 1, 1);
			obj.transform.localScale = newScale;

		}
	}
}
