/*
 * Enemy plane that reacts to the player's horizontal distance on each physics step. It starts
 * flying within startDistance and drops a random number of bombs within dis_to_bomb. Once the
 * bombing trigger has fired, it removes itself when the player is past destroyObjectDistance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class airplaneController : MonoBehaviour {
    Rigidbody2D _rigid;
    public direction currDir = direction.back;
    public Vector3 movementBack;
    public Vector3 movementForward;
    public GameObject bomb;
    public float dis_to_bomb;
    public float destroyObjectDistance;
    public float startDistance;
    public List<int> bombCounts;
    public float bombDelay;
    public int bombCount;
    public bool HasWorked, HasStarted;

    public enum direction
    {
        forward,back
    }
    public int GetBombCount()
    {
        // Random.Range with int arguments excludes the upper bound, so any entry can be picked;
        // the list needs at least one entry.
        return bombCounts[Random.Range(0, bombCounts.Count)];
    }
	// Use this for initialization
	void Start () {
        _rigid = GetComponent<Rigidbody2D>();
        bombCount = GetBombCount();
        // The bombing range grows with the bomb count: dis_to_bomb 5 with 3 bombs triggers at 15
        // units.
        dis_to_bomb *= bombCount; 
	}
	
	void FixedUpdate () {
        ControlDistance();  	
	}

   public void ControlDistance()
    {
        if(Mathf.Abs(transform.position.x - PlayerPosition.position.x) < dis_to_bomb && !HasWorked)
        {
            // HasWorked is set even when the player is invisible to enemies, so that plane never
            // bombs but can still be destroyed.
            HasWorked = true;
            if (!GameManager.Instance.InvisibleForEnemy)
                StartCoroutine("Bombing");
        }
        if (Mathf.Abs(transform.position.x - PlayerPosition.position.x) > destroyObjectDistance && HasWorked)
        {
            Destroy(gameObject);
        }
        if (Mathf.Abs(transform.position.x - PlayerPosition.position.x) < startDistance && !HasStarted)
        {
            // HasStarted makes the velocity get set only once; after that the rigidbody keeps
            // moving on its own.
            HasStarted = true;
            switch (currDir)
            {
                case direction.back:
                    _rigid.velocity = movementBack;
                    break;
                case direction.forward:
                    _rigid.velocity = movementForward;
                    break;
            }
        }
    }

    IEnumerator Bombing()
    {
        for(int i =0; i < bombCount; i++)
        {
            yield return new WaitForSeconds(bombDelay);
            // Each bomb spawns after bombDelay, at the plane's current x and y with z 0.
            Vector3 pos = new Vector3(transform.position.x, transform.position.y, 0);
            Quaternion rot = Quaternion.Euler(0, 0, 0);
            GameObject obj = Instantiate(bomb, pos,rot);
        }
    }
}
