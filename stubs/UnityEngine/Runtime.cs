// Stand-in for Unity's runtime services and built-in components (time, input, screen, prefs, logging,
// resources, physics 2D, animator, camera, attributes). State is static; the host sets what a device would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, unscaledTime, unscaledDeltaTime, timeScale = 1;

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
			timeScale = 1;
		}
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public enum KeyCode { None, Escape, Space }

	/// <summary>The host sets the touches and mouse; keys pressed with PressKey count for one frame.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static int touchCount { get { return touches.Length; } }

		public static void SetTouches(params Vector2[] positions)
		{
			touches = positions.Select(p => new Touch { position = p }).ToArray();
		}

		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920, sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

	public static class Application
	{
		public static bool isEditor;
		public static RuntimePlatform platform = RuntimePlatform.Android;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
	}

	public class Rigidbody2D : Component
	{
		public float mass = 1, gravityScale = 1, drag, angularDrag = 0.05f;
	}

	public class Collider2D : Behaviour
	{
	}

	public class Collision2D
	{
		public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }
		public GameObject gameObject { get; private set; }
	}

	/// <summary>Kept in memory for the process.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// Writes only the exception's message and ignores context; Unity's Debug.LogException logs
		/// the whole exception with its stack trace.
		/// </summary>
		public static void LogException(Exception exception, Object context = null) { Console.WriteLine("Exception: " + exception.Message); }
	}

	public static class JsonUtility
	{
		/// <summary>
		/// IncludeFields adds fields, but System.Text.Json also writes public properties, which
		/// Unity's JsonUtility skips.
		/// </summary>
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}

	/// <summary>Reads the files copied from src/Resources beside the program.</summary>
	public static class Resources
	{
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static T FromFile<T>(string file) where T : Object, new()
		{
			// The file's contents are never read, so the object carries only the file name, unlike
			// Unity, which loads the asset.
			return new T { name = Path.GetFileNameWithoutExtension(file) };
		}

		public static T Load<T>(string path) where T : Object, new()
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : FromFile<T>(file);
		}

		public static T[] LoadAll<T>(string path) where T : Object, new()
		{
			string dir = Path.Combine(Root, path);
			return Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f).Select(FromFile<T>).ToArray() : new T[0];
		}
	}

	public class Sprite : Object
	{
	}

	/// <summary>Keeps the triggers set and the floats written, so a result can be read.</summary>
	public class Animator : Behaviour
	{
		readonly HashSet<string> triggers = new HashSet<string>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetTrigger(string name) { triggers.Add(name); }
		/// <summary>
		/// True for any name ever passed to SetTrigger, which never resets; Unity's GetBool reads a
		/// bool parameter, and triggers clear once consumed.
		/// </summary>
		public bool GetBool(string name) { return triggers.Contains(name); }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0; }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Settable, and null until the host assigns it; Unity's Camera.main is read-only and finds
		/// the enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get; set; }
		public float orthographicSize = 5;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public class SpaceAttribute : Attribute
	{
	}

	public class HideInInspector : Attribute
	{
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}
