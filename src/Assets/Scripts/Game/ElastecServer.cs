using System;
using UnityEngine;

/// <summary>
/// Crash reporter: exceptions the game catches are reported here
/// </summary>
public class ElastecServer : Singleton<ElastecServer> {

	/// <summary>
	/// Only writes the exception to the Unity console; nothing here sends it anywhere else.
	/// </summary>
	public void LogException(Exception exception) {
		Debug.LogException(exception);
	}
}
