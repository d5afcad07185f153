/*
 * Drives the scene from a script on standard input: after Scene.Build, each line that is neither
 * blank nor a '#' comment is echoed after '> ' and dispatched by its first word to a frame, touch,
 * click or dump command. Any other first word prints the usage line.
 */
using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene, then reads one command a line from standard input until it ends.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scene scene = Scene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			switch (words[0])
			{
				case "wait":
					Scene.Wait(ParseFloat(words[1]));
					break;
				case "press":
					Input.Press(new Vector2(ParseFloat(words[1]), ParseFloat(words[2])));
					break;
				case "release":
					Input.Release();
					break;
				case "click":
					if (!scene.Click(words[1]))
					{
						Console.WriteLine("no active object named " + words[1]);
					}
					break;
				case "show":
					Console.Write(scene.Show());
					break;
				default:
					Console.WriteLine("commands: wait S | press X Y | release | click NAME | show");
					break;
			}
		}
	}

	static float ParseFloat(string text)
	{
		// Invariant culture, so "0.5" parses as one half whatever the machine's locale.
		return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
	}
}
