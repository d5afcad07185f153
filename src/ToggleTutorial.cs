/*
 * Keeps a UIToggle and TutorialManager's tutorial setting in step, asking for the current state
 * with RefreshTutorialEnabled.
 */
using UnityEngine;

public class ToggleTutorial : MonoBehaviour 
{
	[HideInInspector]
	public UIToggle toggle;
	
	void OnEnable()
	{
		TutorialManager.OnTutorialEnabled += OnTutorialEnabled;
		TutorialManager.RefreshTutorialEnabled();
	}

	void OnDisable()
	{
		TutorialManager.OnTutorialEnabled -= OnTutorialEnabled;
	}
	
	// Use this for initialization
	void Start ()
	{
		toggle = GetComponent<UIToggle>();
		// Asked again here because the OnEnable request comes before toggle is assigned, when
		// OnTutorialEnabled returns early.
		TutorialManager.RefreshTutorialEnabled();
	}
	
	public void OnToggleChanged()
	{
		ViewMenu.PlayToggleSFX(toggle.value);
		TutorialManager.instance.EnableTutorial(toggle.value);
	}

	private void OnTutorialEnabled(bool enabled)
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
