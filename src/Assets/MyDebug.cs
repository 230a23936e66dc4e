/*
 * Passes messages straight to Unity's Debug.Log and adds nothing.
 */
using UnityEngine;

public static class MyDebug
{
    public static void Log(string msg)
    {
        Debug.Log(msg);
    }
}
