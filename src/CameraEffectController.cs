/*
 * Plays the "effect_1" state on this object's Animator when asked.
 */
using UnityEngine;

public class CameraEffectController : MonoBehaviour
{
    private Animator _animator;

    private void Start() {
        // Calling SetEffectTrigger before Start runs hits a null _animator.
        _animator = GetComponent<Animator>();
    }

    public void SetEffectTrigger() {
        _animator.Play("effect_1");
    }
}
