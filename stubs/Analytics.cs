// Stand-ins for the analytics services (Google Analytics, Flurry): each event is written to the log;
// nothing is sent.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("GoogleAnalytics event: " + eventCategory + ", " + eventAction + ", " + eventLabel + ", " + value);
	}
}

namespace Analytics
{
	public abstract class MonoSingleton<T> : SA.Pattern.Singleton<T> where T : MonoBehaviour
	{
	}

	public class Flurry : MonoSingleton<Flurry>
	{
		public void LogEvent(string eventName) { Debug.Log("Flurry event: " + eventName); }
	}
}
