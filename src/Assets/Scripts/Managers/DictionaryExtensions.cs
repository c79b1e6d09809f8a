using System.Collections.Generic;

/// <summary>
/// Returns null both for a missing key and for a key whose stored value is null.
/// </summary>
public static class DictionaryExtensions
{
    /// <summary>
    /// The value stored under key, or null when there is none
    /// </summary>
    public static object GetValue(this Dictionary<string, object> dictionary, string key) {
        object value;
        if (dictionary.TryGetValue(key, out value)) {
            return value;
        }
        return null;
    }
}
