using System;
using System.IO;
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

	public void Dispose()
	{
		Engine.Clear();
		File.Delete(PlayerPrefs.path);
	}
}
