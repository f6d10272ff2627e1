/*
 * Sends an error to Flurry as one event whose name joins "error_", the GameObject's name and the
 * message.
 */
using UnityEngine;

public class SuperAnalytics : MonoBehaviour
{
	public GoogleAnalyticsV4 googleAnalytics;

	public static void AnalyticsLogError(GameObject gameObject, string message)
	{
		Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("error_" + gameObject.name + "_" + message);
	}
}
