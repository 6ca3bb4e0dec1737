/*
 * Holds a reference to a menu music clip and has no behavior of its own.
 */
using UnityEngine;

public class MusicForMenu : MonoBehaviour {

	public AudioClip menuMusic;
}
