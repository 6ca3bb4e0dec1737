/*
 * Attack component whose Attack does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class EnemyAttackController : MonoBehaviour {

    
	public EnemyAttackController () {}

	public virtual void Attack () {}
}
