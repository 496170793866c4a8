// Stand-in for PlayerPrefsX, the outside helper that stores arrays in PlayerPrefs: a bool array
// is kept as one string of 0s and 1s.
using System.Linq;
using UnityEngine;

public class PlayerPrefsX {
	/// <summary>The saved array, or defaultSize copies of defaultValue when none is saved.</summary>
	public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize) {
		string saved = PlayerPrefs.GetString(key, "");
		return saved == "" ? Enumerable.Repeat(defaultValue, defaultSize).ToArray() : saved.Select(c => c == '1').ToArray();
	}

	public static void SetBoolArray(string key, bool[] boolArray) => PlayerPrefs.SetString(key, string.Concat(boolArray.Select(b => b ? '1' : '0')));
}
