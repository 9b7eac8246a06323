/*
 * Shared base for the xunit test classes. The constructor clears the static Host and starts the
 * scenes before each test. The helpers send text commands through Program.Run and read Host's
 * object list, screen draws and log. All of this state is static, so the assembly attribute turns
 * off parallel test runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh on its first scene and plays it with the example's commands.
/// </summary>
public abstract class GameTest {
	protected GameTest() {
		Host.Reset();
		Scenes.Start();
	}

	protected static void Run(params string[] commands) {
		foreach (string command in commands) {
			Program.Run(command);
		}
	}

	protected static T Get<T>(string name) where T : Component {
		return Program.Find(name).GetComponent<T>();
	}

	protected static Game Game {
		get { return Game.Singleton; }
	}

	protected static bool Drawn(string name) {
		return Host.Screen.Any(d => d.style == name || d.text == name);
	}

	protected static int CountObjects(string name) {
		return Host.FindAll(name).Count;
	}

	protected static bool Said(string text) {
		return Host.Log.Any(line => line.Contains(text));
	}

	protected static void Load(string level) {
		// One frame is run after Host.Load so the new scene's objects start before the test reads
		// them.
		Host.Load(level);
		Run("frame");
	}

	protected static void ToMenu() {
		Run("key Space");
	}

	protected static void ToPlayLevel() {
		Run("key Space", "click playButton");
	}

	protected static void ToLevelSelection() {
		Run("key Space", "set Main.Game.debugFeatures true", "frame", "click Jump to level", "frame", "click levelselection");
	}
}
