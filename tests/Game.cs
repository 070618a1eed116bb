using System;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, in a fresh data folder, and types the host's commands at it.</summary>
static class Game {
	public static long Now { get { return DateTime.Now.Ticks / TimeSpan.TicksPerSecond; } }

	/// <summary>The title scene, on a new save or on the save that setup fills in.</summary>
	public static string Start(Action<DataControl.Gamedata> setup = null, SystemLanguage language = SystemLanguage.English, RuntimePlatform platform = RuntimePlatform.LinuxPlayer) {
		Engine.Reset();
		Engine.DataDir = Directory.CreateTempSubdirectory().FullName;
		Application.systemLanguage = language;
		Application.platform = platform;
		if (setup != null) {
			var data = new DataControl.Gamedata();
			data.last_time = Now;
			setup(data);
			SaveAndLoad.Save("MainData", data);
			PlayerPrefs.Save();
		}
		return Capture(Host.Start);
	}

	/// <summary>The play scene, reached through GameStart, with the shot gauge full; its enemy appears 1.5 s later.</summary>
	public static string Play(Action<DataControl.Gamedata> setup = null, SystemLanguage language = SystemLanguage.English, RuntimePlatform platform = RuntimePlatform.LinuxPlayer) {
		return Start(setup, language, platform) + Run("click GameStart", "wait 2.5");
	}

	/// <summary>Starts the program again on the same save.</summary>
	public static string Restart() {
		Engine.Reset();
		return Capture(Host.Start);
	}

	public static string Run(params string[] commands) {
		return Capture(() => {
			foreach (string command in commands) Host.Run(command);
		});
	}

	static string Capture(Action action) {
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static DataControl.Gamedata Data { get { return GameObject.Find("DataManager").GetComponent<DataControl>().data; } }
	public static DataControl Tables { get { return GameObject.Find("DataManager").GetComponent<DataControl>(); } }
	public static GameObject Find(string path) { return Host.Find(path); }
	public static T Get<T>(string path) { return Host.Find(path).GetComponent<T>(); }
	public static string Text(string path) { return Get<Text>(path).text; }
	public static bool Locked(string path) { return !Get<Button>(path).interactable; }
	public static float Line(string path) { return Get<LineRenderer>(path).positions[1].x; }
	public static int Count(string name) { return Engine.Objects.Count(o => o.name == name); }
}
