/*
 * Writes a message to the Unity console as a plain log entry through Debug.Log.
 */
using UnityEngine;

/// <summary>
/// 日志工具
/// </summary>
public class LogTools
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
