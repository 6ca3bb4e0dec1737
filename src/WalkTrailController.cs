/*
 * Spawns a walk trail at PlayerPosition every spawn_delay seconds while the player walks. A
 * separate jump trail appears whenever JumpTrailInstantiate is called, and each copy is removed
 * after destroy_delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WalkTrailController : MonoBehaviour {

    public GameObject trail;
    public GameObject trail_jump;
    public MyPlayerController player;
    public float destroy_delay;
    public float spawn_delay;
	
	void Awake ()
    {
        // Starting the loop in Awake means it runs once for the object's life. Deactivating the
        // GameObject stops it, and reactivating does not restart it.
        StartCoroutine("SpawnParticle");
    }

    IEnumerator SpawnParticle()
    {
        while (true)
        {
            if (player.currentState == MyPlayerController.CharacterStates.walk)
            {
                var pos = PlayerPosition.position;
                var rot = Quaternion.Euler(-90, 0, 0);
                var obj = Instantiate(trail, pos, rot);
                Destroy(obj, destroy_delay);
            }
            
            yield return new WaitForSeconds(spawn_delay); 
        }
    }

    public void JumpTrailInstantiate()
    {
        var pos = PlayerPosition.position;
        var rot = Quaternion.Euler(-90, 0, 0);
        var obj = Instantiate(trail_jump, pos, rot);
        Destroy(obj, destroy_delay);
    }
}
