/*
 * Log helpers that put the GameObject's name before each message, writing to the normal or the
 * error log.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	public static void Log(this GameObject gameObject, string message)
	{
		Debug.Log("GameObject: " + gameObject.name + ", " + message);
	}

	public static void LogError(this GameObject gameObject, string message)
	{
		Debug.LogError("GameObject: " + gameObject.name + ", " + message);
	}
}
