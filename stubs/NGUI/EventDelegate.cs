// Stand-in for NGUI: a callback that a widget runs (a delegate, or a method named on a script).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	private Callback mCallback;
	private MonoBehaviour mTarget;
	private string mMethodName;

	public EventDelegate(Callback callback)
	{
		mCallback = callback;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return;
		}

		// A destroyed target does nothing.
		if (mTarget == null)
		{
			return;
		}

		// Public or private, declared on the script's class or one of its bases.
		for (System.Type type = mTarget.GetType(); type != null; type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(mMethodName,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
				null, System.Type.EmptyTypes, null);
			if (method != null)
			{
				method.Invoke(mTarget, null);
				return;
			}
		}

		Debug.LogWarning("EventDelegate: no method " + mMethodName + "() on " + mTarget.GetType().Name);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate del in list)
		{
			del.Execute();
		}
	}
}
