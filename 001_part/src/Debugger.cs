/*
 * Wraps Unity's Debug.Log and Debug.LogError, skipping both while the static isDebug flag is
 * false.
 */
using UnityEngine;
public class Debugger
{
    /// <summary>
    /// Defaults on; one switch silences both methods.
    /// </summary>
    public static bool isDebug = true;
    public static void Log(object message)
    {
        if (isDebug)
        {
            Debug.Log(message);
        }
    }
    public static void LogError(object message)
    {
        if (isDebug)
        {
            Debug.LogError(message);
        }
    }
}
