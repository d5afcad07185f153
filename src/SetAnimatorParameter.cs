/*
 * Sets the named bool parameter on an Animator, defaulting to this object's own, and does nothing
 * without one.
 */
using UnityEngine;

public class SetAnimatorParameter : MonoBehaviour {

	public Animator animator;
	public string parameter;

	void Start () {
		if (animator == null) {
			animator = GetComponent<Animator>();
		}
	}

	void Update () {
	}

	public void SetBoolParameter (bool enable) {
		if (animator) animator.SetBool(parameter, enable);
	}
}
