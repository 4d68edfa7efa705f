// Stand-in for SPrefs, an outside preferences class: plain PlayerPrefs storage, nothing hidden or encoded.
using UnityEngine;

public static class SPrefs
{
    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
