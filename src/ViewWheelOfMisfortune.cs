using UnityEngine;

/// <summary>
/// Wheel of misfortune screen. Only opening and closing; closing answers false to the opener.
/// </summary>
public class ViewWheelOfMisfortune : View
{
	public static ViewWheelOfMisfortune instance;

	private System.Action<bool> onClose;

	void Awake()
	{
		instance = this;
	}

	// Starts hidden; Awake has already set the instance.
	void Start()
	{
		Hide();
	}

	public void Show(System.Action<bool> onClose)
	{
		this.onClose = onClose;
		Show();
	}

	public void CloseButton()
	{
		Hide();

		// Cleared before the call, so a callback that reopens the wheel keeps its new callback.
		System.Action<bool> callback = onClose;
		onClose = null;
		if (callback != null)
		{
			callback(false);
		}
	}
}
