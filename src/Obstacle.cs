using UnityEngine;

/// <summary>
/// A hazard on the track. Its parts carry BroadcastCollision, which report hits here. A hit kills
/// the runner; when the kill is refused (e.g. a rubber duck takes it) the runner is kicked back.
/// </summary>
public class Obstacle : MonoBehaviour, IObstacle, IBroadcastCollisionListener
{
	public float kickBackAmount = 0.1f;
	public KillType killType;

	public float kickBack
	{
		get { return kickBackAmount; }
	}

	public void OnCollisionEnter2DBroadcast(Collision2D collision, Transform part)
	{
		// Only hits from the runner's colliders (its object or a child) count.
		TiplerController tipler = collision.collider.GetComponentInParent<TiplerController>();
		if (tipler != null)
		{
			if (!tipler.Kill(killType))
			{
				tipler.KickBack(this);
			}
		}
	}
}
