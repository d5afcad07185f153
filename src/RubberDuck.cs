using UnityEngine;

/// <summary>
/// The rubber duck the runner carries when one is owned. While in use it takes the next hit.
/// </summary>
public class RubberDuck : MonoBehaviour
{
	private bool inUse;

	public void Reset(bool isActive)
	{
		inUse = isActive;
		gameObject.SetActive(isActive);
	}

	public bool isInUse()
	{
		return inUse;
	}

	public void Explode()
	{
		inUse = false;
		gameObject.SetActive(false);
	}
}
