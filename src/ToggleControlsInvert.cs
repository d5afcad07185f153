using UnityEngine;

public class ToggleControlsInvert : MonoBehaviour 
{
	[HideInInspector]
	public UIToggle toggle;

	void OnEnable()
	{
		ViewGameScreen.OnControlsChange += OnControlsChange;

        // Asks the screen to raise OnControlsChange again so the toggle picks up the current
        // value.
        if (ViewGameScreen.instance != null)
        {
            ViewGameScreen.instance.RefreshControlsInverted();
        }
	}

	void OnDisable()
	{
		ViewGameScreen.OnControlsChange -= OnControlsChange;
	}
	
	// Use this for initialization
	void Start ()
	{
		// toggle stays null until Start, so the saved value is asked for again now that it is set.
		toggle = GetComponent<UIToggle>();
		if (ViewGameScreen.instance != null)
		{
			ViewGameScreen.instance.RefreshControlsInverted();
		}
	}
	
	public void OnToggleChanged()
	{
		// Assumes ViewGameScreen.instance exists whenever the toggle changes.
		ViewMenu.PlayToggleSFX(toggle.value);
		ViewGameScreen.instance.SetControlsInverted(toggle.value);
	}

	private void OnControlsChange(bool inverted)
	{
		if (toggle == null)
		{
			return;
		}

		// Only writes when different, to avoid setting the same toggle value again.
		if (toggle.value != inverted)
		{
			toggle.value = inverted;
		}
	}
}
