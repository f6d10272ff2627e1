// Stand-in for Unity's UI, events, pointer events, scene management and social platform API.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		internal abstract UnityEventBase Copy();
	}

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }

		internal override UnityEventBase Copy()
		{
			var e = (UnityEvent)MemberwiseClone();
			e.listeners = new List<UnityAction>(listeners);
			return e;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Mask : Behaviour
	{
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>
		/// Invokes onClick with no check of the pointer button or of the button being active and
		/// interactable, all of which Unity's Button checks first.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) { onClick.Invoke(); }
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		internal static string activeScene = string.Empty;

		public static Scene GetActiveScene() { return new Scene { name = activeScene }; }

		/// <summary>Makes the scene active and destroys every object not kept; the caller builds the new scene.</summary>
		public static void LoadScene(string sceneName)
		{
			Debug.Log("LoadScene " + sceneName);
			activeScene = sceneName;
			foreach (GameObject go in Host.objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToArray())
				Object.Destroy(go);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}
	}
}
