/*
 * Captive that winks at random intervals until the player enters its trigger. SetFree then plays
 * "free", shows the defeat head, removes the rope, blinks, adds its Item value to the scene score
 * and destroys itself after before_delete. Start adds the same value to the scene's total, so
 * every captive counts toward the total whether or not it is freed. The collider and animator run
 * only while a camera sees it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PeasantController : MonoBehaviour {
    private Animator _animator;
    private Collider2D _col;
    public GameObject head;

    public Sprite head_defeat;
    public Sprite head_wink;
    public Sprite head_normal;

    public List<float> wink_time;
    public float before_blink;
    public float before_delete;

    private SpriteRenderer[] _renderer;
    public GameObject rope;

    public bool wasFreed = false;
    public SpriteRenderer head_sprite;

    // Use this for initialization
    void Start () {

        _animator = GetComponent<Animator>();
        _renderer = GetComponentsInChildren<SpriteRenderer>();
        _col = GetComponent<Collider2D>();
        head_sprite = head.GetComponent<SpriteRenderer>();

        SceneController.Instance.totalItemsInScene += GetComponent<Item>().item;
        StartCoroutine("wink");
    }
	
	

    IEnumerator wink()
    {
        while (true)
        {
            // wink_time must not be empty, because the index comes from Random.Range(0, Count).
            yield return new WaitForSeconds(wink_time[Random.Range(0, wink_time.Count)]);

            head_sprite.sprite = head_wink;

            yield return new WaitForSeconds(0.1f);

            head_sprite.sprite = head_normal;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // wasFreed makes a second contact do nothing, so the score is added only once.
        if(col.CompareTag("Player") && !wasFreed)
        {
            SetFree();
        }
    }

    public void SetFree()
    {
        wasFreed = true;
        _animator.Play("free");

        StartCoroutine("blink");
        StopCoroutine("wink");
        head_sprite.sprite = head_defeat;

        Destroy(rope);
        Destroy(this.gameObject, before_delete);

        SoundManager.Instance.PlaySingle(ResourcesController._Instance.pickChest);

        SceneController.Instance.AddScore(GetComponent<Item>().item);
    }

    public IEnumerator blink()
    {

        // With before_blink 1, the ten 0.2 s cycles end 3 s after freeing.
        yield return new WaitForSeconds(before_blink);
        for (int i = 0; i < 10; i++)
        {


            foreach (SpriteRenderer ren in _renderer)
            {
                ren.enabled = false;
            }

            yield return new WaitForSeconds(0.1f);

            foreach (SpriteRenderer ren in _renderer)
            {
                ren.enabled = true;
            }

            yield return new WaitForSeconds(0.1f);

        }

        foreach (SpriteRenderer ren in _renderer)
        {
            ren.enabled = true;
        }
    }

    void OnBecameVisible()
    {

        _col.enabled = true;
        _animator.enabled = true;
    }

    /// <summary>
    /// Off-screen, the captive cannot be freed, because its trigger collider is disabled.
    /// </summary>
    void OnBecameInvisible()
    {

        _col.enabled = false;
        _animator.enabled = false;
    }
}
