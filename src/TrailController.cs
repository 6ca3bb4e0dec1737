/*
 * Attached to an enemy, it spawns a trail effect at the enemy's position plus offset every
 * spawn_delay seconds while the enemy patrols. Each copy is removed after destroy_delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrailController : MonoBehaviour {

    public GameObject trail;
    public GameObject trail_jump;
    public MyEnemyController enemy;
    public float destroy_delay;
    public float spawn_delay;

    public Vector3 offset;

    // Use this for initialization
    void Awake () {
        enemy = GetComponent<MyEnemyController>();
    }

    // Started on every enable, since deactivating the enemy stops it.
    void OnEnable () {
        StartCoroutine("SpawnParticle");
    }

    IEnumerator SpawnParticle()
    {
        while (true)
        {
            // The state is read on every tick, so the loop keeps running in other states and only
            // skips the spawn.
            if(enemy._currentState == MyEnemyController.CharacterStates.patrol)
            {
                var pos = transform.position + offset;
                // The -90 degree X rotation is the same one the walk and jump trails use.
                var rot = Quaternion.Euler(-90, 0, 0);
                var obj = Instantiate(trail, pos, rot);
                Destroy(obj, destroy_delay);
            }

            yield return new WaitForSeconds(spawn_delay);
        }

        
    }

    public void JumpTrailInstantiate()
    {

    }
}
