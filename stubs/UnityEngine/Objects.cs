// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform) and the host's part: Unity does not run here. Objects live in one
// in-memory scene; Host steps frames and delivers the messages Unity would send.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj)
		{
			if (!Alive(obj)) return;
			// This stub destroys the object at once, while Unity defers Destroy to the end of the
			// current frame.
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c) c.DestroyComponent();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			go.transform.root.gameObject.keptOnLoad = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			// The copy keeps the original's name here, while Unity adds "(Clone)" to it.
			GameObject copy = ((GameObject)original).CloneTree(null, map);
			foreach (Component c in map.Values.OfType<Component>())
				c.RemapFields(map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.SetActive(((GameObject)original).activeSelf);
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		bool active = true;

		/// <summary>
		/// This stub accepts any string, while Unity throws when the tag is not defined in its tag
		/// list.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			transform.awoken = true;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, while Unity throws.
			return Host.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			foreach (RequireComponent r in typeof(T).GetCustomAttributes<RequireComponent>(true))
				if (!components.Any(c => r.type.IsInstanceOfType(c)))
					AddComponent(r.type);
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			// As Unity's serializer does, public arrays, strings and events start empty, not null.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (f.GetValue(c) == null)
				{
					if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
					else if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			components.Add(c);
			if (activeInHierarchy) c.Wake();
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return Tree().SelectMany(g => g.components).OfType<T>().ToArray(); }

		internal IEnumerable<GameObject> Tree()
		{
			return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Propagate(value);
		}

		void Propagate(bool on)
		{
			foreach (Component c in components.ToArray())
			{
				if (on)
				{
					if (!activeInHierarchy) return;
					c.Wake();
				}
				else c.Sleep();
			}
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf) child.gameObject.Propagate(on);
		}

		/// <summary>
		/// A message that no component has is silently ignored here, while Unity by default logs an
		/// error that the message had no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (!c.destroyed) Host.Call(c, methodName, value);
		}

		internal void DestroyTree()
		{
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.DestroyTree();
			foreach (Component c in components.ToArray())
				c.DestroyComponent();
			destroyed = true;
			transform.SetParent(null);
			Host.objects.Remove(this);
		}

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name) { tag = tag, active = parent != null && active };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.SetParent(parent);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => c != transform))
			{
				var clone = c.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.CloneTree(copy.transform, map);
			return copy;
		}
	}

	public class Component : Object
	{
		internal bool awoken, enableSent, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		internal bool Enabled { get { return !(this is Behaviour b) || b.enabled; } }

		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Host.Call(this, "Awake");
			}
			if (gameObject.activeInHierarchy && Enabled && !enableSent && !destroyed)
			{
				enableSent = true;
				Host.Call(this, "OnEnable");
			}
		}

		internal void Sleep()
		{
			if (!enableSent) return;
			enableSent = false;
			Host.Call(this, "OnDisable");
		}

		internal void DestroyComponent()
		{
			Sleep();
			if (awoken) Host.Call(this, "OnDestroy");
			destroyed = true;
			gameObject.components.Remove(this);
		}

		internal Component Clone()
		{
			var c = (Component)MemberwiseClone();
			c.awoken = c.enableSent = c.started = false;
			return c;
		}

		// Fields that point into the copied hierarchy point at the copies; each copy gets its own events.
		internal void RemapFields(Dictionary<Object, Object> map)
		{
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(this);
					if (v is Object o && !ReferenceEquals(o, null) && map.TryGetValue(o, out Object mapped)) f.SetValue(this, mapped);
					else if (v is Events.UnityEventBase e) f.SetValue(this, e.Copy());
				}
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				isEnabled = value;
				if (!awoken || !gameObject.activeInHierarchy) return;
				if (value) Wake(); else Sleep();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }
		public Transform root { get { return parent == null ? this : parent.root; } }
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// This only adds up the parents' positions, ignoring the parent rotation and scale
			// that Unity applies.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		/// <summary>Keeps the world position, as Unity does by default.</summary>
		public void SetParent(Transform value)
		{
			Vector3 world = position;
			if (parent != null) parent.children.Remove(this);
			parent = value;
			if (parent != null) parent.children.Add(this);
			position = world;
		}
	}

	/// <summary>
	/// The host's part: what the Unity player does around the game's scripts.
	/// </summary>
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();

		/// <summary>One frame: Start for new behaviours, then Update, LateUpdate and FixedUpdate.</summary>
		public static void Step(float deltaTime = 1 / 60f)
		{
			Time.Advance(deltaTime);
			// Here FixedUpdate runs once per step, after LateUpdate, while Unity runs it on a
			// fixed timestep, zero or more times before Update.
			foreach (string message in new[] { "Start", "Update", "LateUpdate", "FixedUpdate" })
				foreach (Component c in objects.ToArray().SelectMany(g => g.components.ToArray()))
					if (!c.destroyed && c.awoken && c.Enabled && c.gameObject.activeInHierarchy && (message == "Start") != c.started)
					{
						if (message == "Start") c.started = true;
						Call(c, message);
					}
			Input.keysDown.Clear();
		}

		public static void Step(int frames, float deltaTime)
		{
			for (int i = 0; i < frames; i++) Step(deltaTime);
		}

		/// <summary>A new, empty engine: no objects, fresh time, input, prefs and services.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			Time.Reset();
			Input.touches = new Touch[0];
			Input.mousePosition = Vector3.zero;
			Input.keysDown.Clear();
			Screen.width = 1080;
			Screen.height = 1920;
			Application.isEditor = false;
			Application.platform = RuntimePlatform.Android;
			Physics2D.gravity = new Vector2(0, -9.81f);
			PlayerPrefs.DeleteAll();
			Camera.main = null;
			Social.Active = null;
			SceneManagement.SceneManager.activeScene = string.Empty;
			resets?.Invoke();
		}

		/// <summary>Outside services' stand-ins register here to be reset with the engine.</summary>
		public static event Action resets;

		/// <summary>Sends a message as Unity does: by name, through base classes, private ones too.</summary>
		internal static void Call(object target, string name, object arg = null)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (m == null) continue;
				try
				{
					m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
				return;
			}
		}
	}
}
