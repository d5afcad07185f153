/*
 * Reports ground within distance below the object on the masked layers, using one downward
 * raycast. The result is cached until LateUpdate marks it stale.
 */
using UnityEngine;

public class GroundCollider : MonoBehaviour {
	bool isGrounded;
	bool isDirty;
	public LayerMask layerMask;
	public float distance = 0.25f;

	void Start () {
		isGrounded = false;
		isDirty = true;
	}

	void LateUpdate () {
		isDirty = true;
	}

	public bool IsGrounded () {
		if (!isDirty) return isGrounded;
		isGrounded = false;

		RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, new Vector2(0f, -1f), distance, layerMask);
		isGrounded = hits.Length > 0;

		isDirty = false;
		return isGrounded;
	}
}
