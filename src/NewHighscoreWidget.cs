/*
 * Makes its widget opaque when a submitted score is a highscore and transparent otherwise. It
 * listens from Awake to OnDestroy, so it also listens while inactive.
 */
using UnityEngine;

public class NewHighscoreWidget : MonoBehaviour 
{
	void Awake()
	{
		UserManager.AddOnScoreSubmittedHandler(OnScoreSubmitted);
	}

	void OnDestroy()
	{
		UserManager.RemoveOnScoreSubmittedHandler(OnScoreSubmitted);
	}

	void Start () 
	{
	
	}

	private void OnScoreSubmitted(int score, bool isHighscore)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget)
		{
			Color color = widget.color;
			color.a = isHighscore ? 1.0f : 0.0f;
			widget.color = color;
		}
	}
}
