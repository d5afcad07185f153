/*
 * Widens a background sprite to fit a label plus padding, and never shrinks it until Reset is
 * called.
 */
using UnityEngine;

public class UIStretchBackground : MonoBehaviour 
{
	public UISprite sprite;
	public UILabel label;
	private int lastWidth;

	public int initialWidth = 100;
	public int padding = 60;

	void Awake ()
	{
		Reset();
	}

	public void Reset ()
	{
		lastWidth = initialWidth;
		sprite.width = initialWidth;
	}

	public void UpdateWidth ()
	{
		// With padding 60, a label 80 wide sets the width to 140 if that is at least the current
		// width.
		if(label.width + padding >= lastWidth)
		{
			lastWidth = label.width + padding;
			sprite.width = lastWidth;
		}
	}
}
