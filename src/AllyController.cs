using UnityEngine;

/// <summary>
/// An ally that enemy bullets and mines wound; it is removed when its health runs out.
/// </summary>
public class AllyController : MonoBehaviour {

    public float health;

	// Use this for initialization
	void Start () {
        health = ResourcesController._Instance.AllyHealh;
	}

    public void TakeDamage(float damage)
    {
        health -= damage;
        if (health <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
