using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed access to UnityEngine.PlayerPrefs (each value under its own key, so PlayerPrefs.DeleteAll wipes them all).
/// Bools are kept as 0/1 ints, doubles as round-trip strings so that they come back exactly.
/// </summary>
public class cPlayerPrefs
{
	public int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public float GetFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	public string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public bool GetBool(string key, bool defaultValue)
	{
		// Any nonzero stored int reads as true, not only 1.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public double GetDouble(string key, double defaultValue)
	{
		double value;
		// Invariant culture matches SetDouble, so a comma-decimal device locale still parses it. A
		// missing key or unparsable text gives defaultValue.
		if (PlayerPrefs.HasKey(key) && double.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			return value;
		}

		return defaultValue;
	}

	public void SetDouble(string key, double value)
	{
		// "R" keeps enough digits to parse back to the identical double.
		PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
	}
}
