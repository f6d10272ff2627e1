/*
 * Logs an error on the GameObject when the value is null or empty; it never throws.
 */
using UnityEngine;

public static class ValidateUtils
{
	public static void Validate(GameObject gameObject, string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			gameObject.LogError("value is empty");
		}
	}
}
