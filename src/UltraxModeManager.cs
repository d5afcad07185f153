using UnityEngine;

/// <summary>
/// The ultrax mode switch (unlocked by CompleteTheGame), saved in PlayerPrefs (off by default).
/// The high score follows it.
/// </summary>
public class UltraxModeManager : MonoBehaviour
{
	public static UltraxModeManager instance;

	private static System.Action<bool> onUltraxModeEnabled;

	private const string ultraxModeKey = "ultraxmode";

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The handler is called at once with the current mode, so a listener enabled again catches up.
	/// </summary>
	public static void AddUltraxModeEnabledHandler(System.Action<bool> handler)
	{
		onUltraxModeEnabled += handler;
		handler(IsUltraxModeEnabled());
	}

	public static void RemoveUltraxModeEnabledHandler(System.Action<bool> handler)
	{
		onUltraxModeEnabled -= handler;
	}

	public static bool IsUltraxModeEnabled()
	{
		return PlayerPrefs.GetInt(ultraxModeKey, 0) == 1;
	}

	public void EnableUltraxMode(bool enable)
	{
		PlayerPrefs.SetInt(ultraxModeKey, enable ? 1 : 0);

		if (onUltraxModeEnabled != null)
		{
			onUltraxModeEnabled(enable);
		}
	}
}
