/*
 * Keeps a UIToggle and UltraxModeManager's mode flag in step: toggle changes call
 * EnableUltraxMode, and mode events update the toggle.
 */
using UnityEngine;

public class ToggleUltraxMode : MonoBehaviour 
{
	[HideInInspector]
	public UIToggle toggle;
	
	void OnEnable()
	{
		UltraxModeManager.AddUltraxModeEnabledHandler(OnUltraxModeEnabled);
	}
	
	void OnDisable()
	{
		UltraxModeManager.RemoveUltraxModeEnabledHandler(OnUltraxModeEnabled);
	}
	
	// Use this for initialization
	void Start ()
	{
		toggle = GetComponent<UIToggle>();

		OnUltraxModeEnabled(UltraxModeManager.IsUltraxModeEnabled());
	}
	
	public void OnToggleChanged()
	{
		// There is no isStarted guard here, so the sound plays on every call.
		ViewMenu.PlayToggleSFX(toggle.value);
		UltraxModeManager.instance.EnableUltraxMode(toggle.value);
	}
	
	private void OnUltraxModeEnabled(bool enabled)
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
