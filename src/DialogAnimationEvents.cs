/*
 * Relays dialog show and hide animation completion to the DialogManager instance.
 */
using UnityEngine;

public class DialogAnimationEvents : MonoBehaviour
{
	public void OnShowCompleted()
	{
		DialogManager.instance.OnShowComplete();
	}

	public void OnHideCompleted()
	{
		DialogManager.instance.OnHideComplete();
	}
}
