/*
 * Plays a sound and starts an animation the first time the player touches the trigger, then
 * destroys the object after delay seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class eggs_controller : MonoBehaviour {
    AudioSource _audio;
    Animator _anim;
    Collider2D _collider;
    public AudioClip ufoClip;
    public float delay;
    public bool worked;

	// Use this for initialization
	void Start () {
        _audio = GetComponent<AudioSource>();
        _anim = GetComponent<Animator>();
	}

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.CompareTag("Player") && !worked)
        {
            // worked makes the sequence run only once, even if the player enters again.
            worked = true;
            StartCoroutine("StartEggs");
        }
    }

    IEnumerator StartEggs()
    {
        _audio.PlayOneShot(ufoClip);
        _anim.enabled = true;
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);

    }
}
