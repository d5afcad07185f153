using UnityEngine;

/// <summary>
/// Blurs the game behind the game-over screen by switching the blur effect on the camera.
/// </summary>
public class BlurManager : MonoBehaviour
{
	public static BlurManager instance;

	public Behaviour blurEffect;

	void Awake()
	{
		instance = this;
	}

	public void EnableBlur(bool enable)
	{
		if (blurEffect != null)
		{
			blurEffect.enabled = enable;
		}
	}
}
