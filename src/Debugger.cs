using UnityEngine;

/// <summary>
/// Trace output for the game's scripts, written to the engine log.
/// </summary>
public static class Debugger
{
    public static void Print(object message)
    {
        Debug.Log(message);
    }
}
