/*
 * Wakes a trap's animator and trapController once the player is within distance; the visible flag
 * stops later checks.
 */
using UnityEngine;

public class viewerTestTrap : MonoBehaviour {
    public bool visible;
    public float distance;
    void Update()
    {
        if (visible)
            return;
        if(Vector2.Distance(PlayerPosition.position,transform.position)< distance)
        {
            visible = true;
            GetComponent<Animator>().enabled = true;
            GetComponent<trapController>().enabled = true;
        }
    }
}
