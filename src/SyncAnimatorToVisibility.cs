/*
 * Runs the Animator only while this object's renderer is visible to some camera, starting it
 * disabled. A disabled component stops toggling it.
 */
using UnityEngine;

public class SyncAnimatorToVisibility : MonoBehaviour {
    public Animator animator;

    public void Start () {
        if (animator == null) {
            animator = GetComponent<Animator>();
        }

        animator.enabled = false;
    }

    public void OnBecameInvisible () {
        if (!enabled) return;
        animator.enabled = false;
    }

    public void OnBecameVisible () {
        if (!enabled) return;
        animator.enabled = true;
    }
}
