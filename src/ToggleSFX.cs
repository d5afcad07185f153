/*
 * Keeps a UIToggle and SoundManager's sound effects setting in step both ways, reading the saved
 * state once in Start.
 */
using UnityEngine;

public class ToggleSFX : MonoBehaviour 
{
	[HideInInspector]
	public UIToggle toggle;

	private bool isStarted = false;

	void OnEnable()
	{
		SoundManager.AddSFXEnabledHandler(OnSFXEnabled);
	}

	void OnDisable()
	{
		SoundManager.RemoveSFXEnabledHandler(OnSFXEnabled);
	}

	// Use this for initialization
	void Start ()
	{
		toggle = GetComponent<UIToggle>();

		OnSFXEnabled(SoundManager.IsSFXEnabled());

		isStarted = true;
	}
	
	public void OnToggleChanged()
	{
		if (isStarted)
		{
			ViewMenu.PlayToggleSFX(toggle.value);
		}

		SoundManager.instance.EnableSFX(toggle.value);
	}

	private void OnSFXEnabled(bool enabled)
	{
		if (toggle == null)
		{
			return;
		}

		// Writing only when the values differ avoids setting the toggle to the value it already
		// has.
		if (toggle.value != enabled)
		{
			toggle.value = enabled;
		}
	}
}
