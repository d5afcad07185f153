/*
 * Deactivates this game object, or disables its Animator when present; a missing Animator is
 * ignored.
 */
using UnityEngine;

public class SetActive : MonoBehaviour {
	public void SetActiveFalse () {
		gameObject.SetActive(false);
	}

	public void SetAnimatorEnabledFalse () {
		Animator anim = GetComponent<Animator>();
		if (anim) {
			anim.enabled = false;
		}
	}
}
