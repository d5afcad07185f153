// Stand-in for the ad service: no video ad is ever available.
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public static AdManager instance;

	void Awake()
	{
		instance = this;
	}

	public static bool IsEnabled()
	{
		return instance != null;
	}

	public bool IsIncentivisedVideoAdReady()
	{
		return false;
	}

	public void PlayIncentivisedVideoAd(System.Action<bool> callback)
	{
		Debug.Log("AdManager: no video ad is available");
		callback(false);
	}
}
