// Stand-in for the community PlayerPrefsX script: string arrays kept in PlayerPrefs, comma-separated.
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetStringArray(string key, string[] value)
    {
        PlayerPrefs.SetString(key, string.Join(",", value));
    }

    public static string[] GetStringArray(string key)
    {
        var value = PlayerPrefs.GetString(key);
        return value == "" ? new string[0] : value.Split(',');
    }
}
