// Stand-in for PlayerPrefsX (a community PlayerPrefs utility): booleans stored through PlayerPrefs as int 1/0.
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
        return true;
    }

    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }
}
