using UnityEngine;

/// <summary>
/// The tutorial on/off setting, saved in PlayerPrefs (on by default).
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public delegate void OnTutorialEnabledHandler(bool enabled);
	public static event OnTutorialEnabledHandler OnTutorialEnabled;

	public static TutorialManager instance;

	private const string tutorialKey = "tutorial";

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Raises OnTutorialEnabled with the saved value; works before any manager exists.
	/// </summary>
	public static void RefreshTutorialEnabled()
	{
		RaiseTutorialEnabled(PlayerPrefs.GetInt(tutorialKey, 1) == 1);
	}

	public void EnableTutorial(bool enable)
	{
		PlayerPrefs.SetInt(tutorialKey, enable ? 1 : 0);
		RaiseTutorialEnabled(enable);
	}

	public bool IsTutorialEnabled()
	{
		return PlayerPrefs.GetInt(tutorialKey, 1) == 1;
	}

	private static void RaiseTutorialEnabled(bool enabled)
	{
		if (OnTutorialEnabled != null)
		{
			OnTutorialEnabled(enabled);
		}
	}
}
