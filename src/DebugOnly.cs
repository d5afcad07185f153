using UnityEngine;

/// <summary>
/// The project's logging calls, passed on to the engine's Debug.
/// </summary>
public static class DebugOnly
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(object message)
	{
		Debug.LogWarning(message);
	}

	public static void LogError(object message)
	{
		Debug.LogError(message);
	}
}
