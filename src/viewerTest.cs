/*
 * Keeps an enemy dormant until the player comes within distance. It then enables the enemy's
 * animator, controller and collider, makes its body dynamic with gravity 60, and disables itself.
 */
using UnityEngine;

public class viewerTest : MonoBehaviour {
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
            GetComponent<MyEnemyController>().enabled = true;
            GetComponent<Collider2D>().enabled = true;
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            GetComponent<Rigidbody2D>().gravityScale = 60;
            this.enabled = false;
        }
    }
}
