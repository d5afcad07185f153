using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine and its own PlayerPrefs file.
/// </summary>
public abstract class TestBase : IDisposable
{
	protected TestBase()
	{
		Engine.Clear();
		// Found from the working directory, which another build output folder may not be under.
		Resources.root = Path.Combine(SourceFolder(), "..", "Resources");
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
	}

	static string SourceFolder([CallerFilePath] string here = "")
	{
		return Path.GetDirectoryName(here);
	}

	// Whether an event, read from its field (owner null for a static one), still holds a handler of
	// the listener.
	protected static bool Hooked(Type type, string field, object owner, object listener)
	{
		Delegate handlers = (Delegate)type.GetField(field, BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		return handlers != null && Array.Exists(handlers.GetInvocationList(), h => h.Target == listener);
	}

	// Destroys the object and lets the frame end, when the engine sends OnDestroy.
	protected static void DestroyNow(GameObject go)
	{
		UnityEngine.Object.Destroy(go);
		Scene.Wait(Scene.FrameLength);
	}

	public void Dispose()
	{
		Engine.Clear();
		File.Delete(PlayerPrefs.path);
	}
}
