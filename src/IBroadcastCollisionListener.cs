using UnityEngine;

/// <summary>
/// Receives the collisions that BroadcastCollision children pass up; part is the child that was hit.
/// </summary>
public interface IBroadcastCollisionListener
{
	void OnCollisionEnter2DBroadcast(Collision2D collision, Transform part);
}
