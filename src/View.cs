using UnityEngine;

/// <summary>
/// Base of the screens: Show and Hide activate and deactivate the screen's object.
/// </summary>
public class View : MonoBehaviour
{
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}
