// Stand-in for NGUI: an on/off toggle; a click flips it and a change runs its onChange list.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue != value)
			{
				mValue = value;
				EventDelegate.Execute(onChange);
			}
		}
	}

	void Awake()
	{
		// The toggle starts in its startsActive state, without running onChange.
		mValue = startsActive;
	}

	void OnClick()
	{
		value = !value;
	}
}
