/*
 * Forwards each 2D collision on this object to the first IBroadcastCollisionListener component on
 * its parent, passing its own transform.
 */
using UnityEngine;

public class BroadcastCollision : MonoBehaviour {

	IBroadcastCollisionListener _parentListener;

	void Start () {
		_parentListener = transform.parent.gameObject.GetInterface<IBroadcastCollisionListener>();
	}

	void Update () {
	}

	void OnCollisionEnter2D(Collision2D collision) {
		_parentListener.OnCollisionEnter2DBroadcast(collision, transform);
	}
}
