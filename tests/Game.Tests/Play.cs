using System;
using System.IO;
using UnityEngine;
using Xunit;

// The host is one static player: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game as Program does, with a save folder of its own, and drives it with the console's host calls.
public sealed class Play : IDisposable
{
	/// <summary>
	/// A new folder for each Play, so profiles saved by one test never show up in another.
	/// </summary>
	public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "gardenmania-test-" + Guid.NewGuid().ToString("N"));
	public readonly StringWriter Output = new StringWriter();

	public Play()
	{
		// This is set before Boot so that the game already sees the test's folder when it starts.
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
		Host.Out = Output;
		Program.Boot();
	}

	// Quit and start the program again on the same save folder.
	public void Restart() { Program.Boot(); }

	public void Do(params string[] commands)
	{
		foreach (string command in commands) Host.Execute(command);
	}

	public string Look(string part = "") { return string.Join("\n", Host.Look(part)); }

	public string Profile(string name) { return File.ReadAllText(Path.Combine(SaveDir, name + ".xml")); }

	// From the splash screens: a new profile named NAME, then the title.
	public void NewProfile(string name)
	{
		// The C# literal passes a backslash and an n to the type command, not a newline character.
		Do("run 1000", "click btnLoading", "run 30", "type " + name + "\\n", "run 30", "click Profile Panel/ContinueButton", "run 60");
	}

	public void Dispose()
	{
		Host.Out = Console.Out;
		// Host.Out is restored before this check, so a failing assert still leaves the console
		// writer in place. Any error the host recorded during the test fails it here.
		Assert.Empty(Host.Errors);
		// A folder that is still held open is left behind rather than failing a test that has
		// already passed.
		try { Directory.Delete(SaveDir, true); } catch (IOException) { }
	}
}
