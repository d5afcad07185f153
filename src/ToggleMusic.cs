/*
 * Keeps a UIToggle and SoundManager's music setting in step both ways: user changes call
 * EnableMusic, and music-enabled events set the toggle.
 */
using UnityEngine;

public class ToggleMusic : MonoBehaviour 
{
	[HideInInspector]
	public UIToggle toggle;

	private bool isStarted = false;

	void OnEnable()
	{
		SoundManager.AddMusicEnabledHandler(OnMusicEnabled);
	}

	void OnDisable()
	{
		SoundManager.RemoveMusicEnabledHandler(OnMusicEnabled);
	}

	// Use this for initialization
	void Start ()
	{
		toggle = GetComponent<UIToggle>();

		if (SoundManager.instance)
		{
			OnMusicEnabled(SoundManager.instance.IsMusicEnabled());
		}

		isStarted = true;
	}

	public void OnToggleChanged()
	{
		// isStarted is false during Start's initial sync, so only later changes play the toggle
		// sound.
		if (isStarted)
		{
			ViewMenu.PlayToggleSFX(toggle.value);
		}
		
		SoundManager.instance.EnableMusic(toggle.value);
	}

	private void OnMusicEnabled(bool enabled)
	{
		if (toggle == null)
		{
			return;
		}
		
		if (toggle.value != enabled)
		{
			toggle.value = enabled;
		}
	}
}
