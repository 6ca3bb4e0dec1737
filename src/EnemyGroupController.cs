/*
 * Every 0.1 s, switches Enemy-tagged objects on or off by their horizontal distance to the player.
 * Those within enableDistance are activated and those beyond disableDistance are deactivated.
 * Between the two distances nothing changes, so an enemy does not flicker at a single boundary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGroupController : MonoBehaviour {

	public GameObject[] enemiesObjects;
	public List<MyEnemyController> enemies = new List<MyEnemyController>();
	public float enableDistance; 
    public float disableDistance;

	void Start () {
		// FindGameObjectsWithTag returns only active objects, so an enemy must be active at Start
		// to be managed.
		enemiesObjects = GameObject.FindGameObjectsWithTag("Enemy"); 
		MakeEnemiesList();
		StartCoroutine("ControlEnemies", 0.1f);
	}

	public void MakeEnemiesList() {
		foreach (GameObject obj in enemiesObjects) {
			enemies.Add(obj.GetComponent<MyEnemyController>());
		}
	}

    IEnumerator ControlEnemies(float delay) {
		while(true) {
	  	yield return new WaitForSeconds(delay);
		foreach(MyEnemyController enemy in enemies) {
		   // Destroyed enemies compare equal to null, and dead enemies are left in their current
		   // state.
		   if (enemy == null) continue;
		   if (enemy.dead) continue;

		   if (Mathf.Abs(enemy.transform.position.x - PlayerPosition.position.x) <= enableDistance) {
		   		if (!enemy.isActiveAndEnabled) {
                  enemy.gameObject.SetActive(true);
				}
		   }
			if (Mathf.Abs(enemy.transform.position.x - PlayerPosition.position.x) > disableDistance) {
			   if (enemy.isActiveAndEnabled) {
                  enemy.gameObject.SetActive(false);
               }
		   }
		     
       	}
		}
	}

}
