using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game is full of statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started as the example starts it (the same scene), on a fresh data folder, with frames run by the test.
/// </summary>
public sealed class Game : IDisposable
{
	/// <summary>
	/// Each Game gets a folder of its own, so no test reads another's saved prefs.
	/// </summary>
	readonly string dataPath = Path.Combine(Path.GetTempPath(), "idlefarm-tests", Guid.NewGuid().ToString("N"));

	public Game() { Start(); }

	/// <summary>Quits and starts the game again on the same data folder.</summary>
	public void Start()
	{
		Headless.Reset();
		// The data path is set after Reset and before the scene starts, so this start reads and
		// writes this folder.
		Application.persistentDataPath = dataPath;
		GamePlayScene.Start();
	}

	public void Run(float seconds) { Headless.Run(seconds); }

	/// <summary>Saves a returning player (the tutorial done) with farms on Corn at these levels, none managed, for the next start.</summary>
	public static void SaveFarms(params int[] levels)
	{
		// These are the keys the game saves under. A manager ID of -1 means the farm has no
		// manager.
		PlayerPrefs.SetInt("IS_TUTORIAL_COMPLETE", 1);
		PlayerPrefs.SetInt("PLAYER_REGION_KEY_FARM_COUNTCorn", levels.Length);
		for (int i = 0; i < levels.Length; i++)
		{
			PlayerPrefs.SetInt("PLAYER_KEY_FARM_NUMBERCorn" + i, i + 1);
			PlayerPrefs.SetInt("PLAYER_KEY_FARM_LEVELCorn" + i, levels[i]);
			PlayerPrefs.SetInt("PLAYER_KEY_FARM_MANAGER_IDCorn" + i, -1);
		}
	}

	public string Tap(string name) { return Host.Tap(name); }

	/// <summary>Taps the buttons one after the other, a second apart; each must be there.</summary>
	public void Taps(params string[] buttons)
	{
		foreach (string button in buttons)
		{
			Assert.StartsWith("tapped", Tap(button));
			// A second after each tap lets it take effect before the next button is looked for.
			Run(1f);
		}
	}

	public string Screen() { return Host.Screen(); }

	public void Dispose()
	{
		Headless.Reset();
		// A folder still in use is left behind rather than failing the test.
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
