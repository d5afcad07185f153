using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the sky colour objects that register themselves in their Start.
/// </summary>
public class BackgroundColorManager : MonoBehaviour
{
	public static BackgroundColorManager instance;

	public List<SkyColors> skyColors = new List<SkyColors>();

	void Awake()
	{
		instance = this;
	}

	public void RegisterSkyColors(SkyColors colors)
	{
		skyColors.Add(colors);
	}
}
