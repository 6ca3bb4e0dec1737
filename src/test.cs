/*
 * Gives the attached Rigidbody2D a fixed rightward velocity whenever GOMove is called.
 */
using UnityEngine;

public class test: MonoBehaviour {
	Rigidbody2D rigid;

	void Start () {
		rigid = GetComponent<Rigidbody2D> ();
	}
	/// <summary>
	/// Start must have run first, or rigid is still null.
	/// </summary>
	public void GOMove (){
		rigid.velocity = new Vector2 (2f, 0);
	
	}


}
