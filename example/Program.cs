// The host's part of Idle Farm Tycoon: what Unity's player and the game's scene would do. It builds the scene
// "GamePlayScene" (the eAppState object and the "Loading" object), runs frames at the real pace and takes commands
// from standard input, one a line: wait S, tap NAME, screen, pause, resume, quit.
//
//   dotnet run --project example [-- --data FOLDER] [--log]
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene with the app's entry point and the loading screen, and registers it so it loads
/// as the first scene.
/// </summary>
public static class GamePlayScene
{
	public const string Name = "GamePlayScene";

	/// <summary>Registers the scene as Unity's build settings would, and loads it as the first scene.</summary>
	public static void Start()
	{
		Headless.RegisterScene(Name, Build);
		Headless.LoadScene(Name);
	}

	/// <summary>What the scene holds: the app's entry point and the loading screen that vLoading finds by name.</summary>
	static void Build()
	{
		new GameObject("AppState").AddComponent<eAppState>();
		GameObject loading = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Loading"));
		// Instantiate names the copy "Loading(Clone)", and vLoading looks the object up by the
		// plain name.
		loading.name = "Loading";
	}
}

public static class Host
{
	/// <summary>Clicks the active, interactable Button whose path ends with name (the first in hierarchy order).</summary>
	public static string Tap(string name)
	{
		foreach (GameObject go in Headless.SceneObjects())
		{
			string path = PathOf(go.transform);
			if (path != name && !path.EndsWith("/" + name)) continue;
			Button button = go.GetComponent<Button>();
			if (button == null || !button.IsInteractable()) continue;
			if (go.GetComponentInParent<GraphicRaycaster>() == null) continue; // no canvas that takes clicks
			try { button.onClick.Invoke(); }
			catch (Exception e)
			{
				// as Unity's event system does: the exception is logged and the game goes on
				Headless.Exceptions.Add(e);
				UnityEngine.Debug.LogException(e);
			}
			return "tapped " + path;
		}
		return "no active button " + name;
	}

	/// <summary>The open views (the active objects made from prefabs, outermost first), every visible text and the art
	/// that the game put on visible images.</summary>
	public static string Screen()
	{
		var lines = new System.Text.StringBuilder();
		// Only the outermost copy counts as a view, so a prefab nested inside another prefab is
		// not listed twice.
		var views = Headless.SceneObjects().Where(go => go.activeInHierarchy && go.name.EndsWith("(Clone)")
			&& !AncestorNamedClone(go.transform.parent)).Select(go => PathOf(go.transform));
		lines.AppendLine("views: " + string.Join(", ", views));
		foreach (GameObject go in Headless.SceneObjects())
		{
			// An object scaled to zero on either axis is treated as hidden, even though it is
			// active.
			if (!go.activeInHierarchy || go.transform.lossyScale.x == 0f || go.transform.lossyScale.y == 0f) continue;
			string path = PathOf(go.transform);
			foreach (Text text in go.GetComponents<Text>())
			{
				if (text.enabled && text.text.Length > 0) lines.AppendLine(path + ": " + text.text.Replace("\n", "\\n"));
			}
			foreach (TMPro.TextMeshProUGUI text in go.GetComponents<TMPro.TextMeshProUGUI>())
			{
				if (text.enabled && text.text.Length > 0) lines.AppendLine(path + ": " + text.text.Replace("\n", "\\n"));
			}
			Image image = go.GetComponent<Image>();
			if (image != null && image.enabled && image.sprite != null) lines.AppendLine(path + ": [" + image.sprite.name + "]");
		}
		return lines.ToString().TrimEnd();
	}

	static bool AncestorNamedClone(Transform t)
	{
		for (; t != null; t = t.parent) if (t.name.EndsWith("(Clone)")) return true;
		return false;
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
}

static class Program
{
	static int Main(string[] args)
	{
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) Application.persistentDataPath = args[++i];
			else if (args[i] == "--log") UnityEngine.Debug.ShowLogs = true;
		}
		BlockingCollection<string> commands = new BlockingCollection<string>();
		// Standard input is read on its own thread so the frame loop never blocks waiting for a
		// line; CompleteAdding marks the end of input.
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) commands.Add(line);
			commands.CompleteAdding();
		}) { IsBackground = true }.Start();

		GamePlayScene.Start();
		Stopwatch clock = Stopwatch.StartNew();
		double lastFrame = 0;
		double waitUntil = 0;
		bool paused = false; // a phone runs no frames for an app in the background
		while (true)
		{
			string command;
			// No command is taken until the last wait has run out, but frames keep running
			// meanwhile.
			if (clock.Elapsed.TotalSeconds >= waitUntil && commands.TryTake(out command))
			{
				string[] parts = command.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
				// A blank line goes straight back for the next command without running a frame.
				if (parts.Length == 0) continue;
				string argument = parts.Length > 1 ? parts[1].Trim() : "";
				switch (parts[0])
				{
					case "wait":
						double seconds;
						if (double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) waitUntil = clock.Elapsed.TotalSeconds + seconds;
						else Console.WriteLine("wait needs a number of seconds");
						break;
					case "tap": Console.WriteLine(Host.Tap(argument)); break;
					case "screen": Console.WriteLine(Host.Screen()); break;
					case "pause": Headless.SendApplicationPause(true); paused = true; Console.WriteLine("paused"); break;
					case "resume": Headless.SendApplicationPause(false); paused = false; Console.WriteLine("resumed"); break;
					case "quit": PlayerPrefs.Save(); return 0;
					default: Console.WriteLine("commands: wait S, tap NAME, screen, pause, resume, quit"); break;
				}
				// Every queued command is handled before the next frame runs.
				continue;
			}
			// Exits only once input has ended and the last wait has run out, so a trailing "wait
			// S" still runs S seconds of frames.
			if (commands.IsCompleted && clock.Elapsed.TotalSeconds >= waitUntil)
			{
				PlayerPrefs.Save();
				return 0;
			}
			// A target rate of 0 or less means 30 frames a second, a step of about 0.033 s.
			double step = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			double now = clock.Elapsed.TotalSeconds;
			if (now < lastFrame + step) Thread.Sleep(TimeSpan.FromSeconds(lastFrame + step - now));
			now = clock.Elapsed.TotalSeconds;
			// The frame time is capped at 1/3 s, so a stall of 2 s still advances the game by only
			// 0.333 s.
			if (!paused) Headless.RunFrame((float)Math.Min(now - lastFrame, 1.0 / 3.0));
			// This also advances while paused, so resuming does not hand the whole paused time to
			// one frame.
			lastFrame = now;
		}
	}
}
