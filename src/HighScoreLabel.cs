/*
 * Keeps a label showing the user's highscore. It is rewritten on each submitted highscore, and,
 * because the value is re-read from UserManager, also on every ultrax mode change and at Start.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class HighScoreLabel : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
	{
	
	}

	[HideInInspector]
	[SerializeField] private UILabel label;

	void OnEnable()
	{
		UserManager.AddOnScoreSubmittedHandler(OnHighscoreChanged);
		UltraxModeManager.AddUltraxModeEnabledHandler(OnUltraModeEnabled);
	}

	void OnDisable()
	{
		UserManager.RemoveOnScoreSubmittedHandler(OnHighscoreChanged);
		UltraxModeManager.RemoveUltraxModeEnabledHandler(OnUltraModeEnabled);
	}

	// Use this for initialization
	void Start () 
	{
		if (label == null)
		{
			label = GetComponent<UILabel>();
		}

		OnUltraModeEnabled(UltraxModeManager.IsUltraxModeEnabled());
	}

	private void OnHighscoreChanged(int score, bool isHighscore)
	{
		if (isHighscore && label != null)
		{
			// The n0 format adds group separators and no decimals, so 12345 gives "HIGHSCORE
			// 12,345m" in an English culture.
			label.text = "HIGHSCORE " + score.ToString("n0") + "m";
		}
	}

	private void OnUltraModeEnabled(bool enabled)
	{
		// refresh on mode changed
		if (UserManager.instance)
		{
			OnHighscoreChanged(UserManager.instance.Highscore, true);
		}
	}
}
