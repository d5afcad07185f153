using UnityEngine;

/// <summary>
/// Holds the best combo multiplier of the run, shown on the game-over screen.
/// </summary>
public class ComboTracker : MonoBehaviour
{
	public static ComboTracker instance;

	public int maxMultiplier = 1;

	void Awake()
	{
		instance = this;
	}
}
