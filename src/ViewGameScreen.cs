using UnityEngine;

/// <summary>
/// In-game screen: the pause and resume buttons and the inverted-controls setting.
/// </summary>
public class ViewGameScreen : View
{
	public static ViewGameScreen instance;

	public delegate void OnControlsChangeHandler(bool inverted);
	public static event OnControlsChangeHandler OnControlsChange;

	void Awake()
	{
		instance = this;
	}

	// Starts hidden; Awake has already set the instance.
	void Start()
	{
		Hide();
	}

	/// <summary>
	/// Raises OnControlsChange with the saved value.
	/// </summary>
	public void RefreshControlsInverted()
	{
		RaiseControlsChange(IsControlsInverted());
	}

	public void SetControlsInverted(bool inverted)
	{
		PlayerPrefs.SetInt(Const.controls, inverted ? 1 : 0);
		RaiseControlsChange(inverted);
	}

	public bool IsControlsInverted()
	{
		return PlayerPrefs.GetInt(Const.controls, 0) == 1;
	}

	private void RaiseControlsChange(bool inverted)
	{
		if (OnControlsChange != null)
		{
			OnControlsChange(inverted);
		}
	}

	public void PauseButton()
	{
		GameManager.instance.timeFactor = 0;
		TiplerController.instance.Pause();
	}

	public void ResumeButton()
	{
		GameManager.instance.timeFactor = 1;
		TiplerController.instance.Resume();
	}
}
