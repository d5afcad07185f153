using UnityEngine;

/// <summary>
/// State of the super mega hyper boost: whether it is on and how strong its effects are (0..1).
/// </summary>
public class SuperMegaHyperBoostManager : MonoBehaviour
{
	public static SuperMegaHyperBoostManager instance;

	public SuperMegaHyperBackground background;
	public bool isActive;
	public float effectAmount;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// False while no manager exists.
	/// </summary>
	public static bool IsSMHBActive()
	{
		return instance != null && instance.isActive;
	}

	public float GetEffectAmount()
	{
		return effectAmount;
	}
}
