// Stand-in for Unity's engine (UnityEngine) core: objects, components, transforms, the player loop the host
// drives, input, time, screen, application and PlayerPrefs. Written from the scripts' calls, not from Unity's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Object
	{
		string objectName = "";
		internal bool destroyed, destroyPending;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		/// <summary>Destroyed at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.destroyPending) return;
			obj.destroyPending = true;
			Host.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = Host.CloneTree(source, null, map);
			foreach (var pair in map) Host.Remap(pair.Value, map);
			Host.OnActivated(copy);
			return (T)map[original];
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in GameObject.All)
			{
				if (!go.inScene || !go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) return go;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> All = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, inScene = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform here, whereas Unity gives a plain Transform to
			// objects not built for UI.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			All.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value) Host.OnActivated(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb && inScene && !Host.Loading && activeInHierarchy) Host.Wake(mb);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(c => !(c as Object).destroyed); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T[] GetComponents<T>() { return components.OfType<T>().Where(c => !(c as Object).destroyed).ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list)
		{
			if (!go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform) Collect(child.gameObject, list);
		}

		internal static IEnumerable<GameObject> Live { get { return All.Where(g => g.inScene && !g.destroyPending && g.activeInHierarchy); } }

		public static GameObject Find(string name) { return Live.FirstOrDefault(g => g.name == name); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Live.Where(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		/// <summary>
		/// Switching enabled sends no OnEnable or OnDisable here, while Unity sends both.
		/// </summary>
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Host.StopCoroutines(this); }
	}

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { }

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal bool done; }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Only direct children are searched, by exact name; Unity's Find also follows
		/// slash-separated paths to deeper children.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetAsFirstSibling()
		{
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Insert(0, this);
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			// These transforms have no rotation, so only position and scale are kept across the
			// reparenting, unlike Unity's, which keep rotation too.
			Vector3 world = position, scale = lossyScale;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = world;
				localScale = newParent == null ? scale : Divide(scale, newParent.lossyScale);
			}
		}

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Multiply(parentTransform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + Multiply(localScale, point);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			return Divide(p - localPosition, localScale);
		}

		static Vector3 Multiply(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }
		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(Divide(a.x, b.x), Divide(a.y, b.y), Divide(a.z, b.z)); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 offsetMax;
		/// <summary>
		/// The rect is sizeDelta with its corner at the origin; Unity's rect sits around the pivot
		/// and its size also follows the anchors.
		/// </summary>
		public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		internal static bool button, buttonDown, buttonUp;
		internal static Touch[] touchList = new Touch[0];
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 is tracked, so other buttons always read false here, while Unity reports
		/// them.
		/// </summary>
		public static bool GetMouseButton(int b) { return b == 0 && button; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && buttonDown; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && buttonUp; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return touchList; } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height start at 1024 by 768 and can be set here; Unity's are read-only and
		/// come from the display.
		/// </summary>
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static float dpi { get; set; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Memory the .NET garbage collector may use, in megabytes, rather than the installed
		/// system memory Unity reports.
		/// </summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}

	public enum RuntimePlatform { IPhonePlayer, Android, LinuxPlayer, WP8Player }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Chinese, Dutch, English, French, German, Italian, Portuguese, Russian, Spanish }

	public static class Application
	{
		/// <summary>
		/// A data folder under the working directory, and settable; Unity's path is read-only and
		/// chosen per app and platform.
		/// </summary>
		public static string persistentDataPath { get; set; } = Path.GetFullPath("data");
		/// <summary>
		/// Always LinuxPlayer here, whatever runs the code; Unity reports the actual platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// The first word of the current UI culture's English name picks the member, or English
		/// when it names none here; Unity reads the system language and has an Unknown value for
		/// the unmatched case.
		/// </summary>
		public static SystemLanguage systemLanguage { get; set; } =
			Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out SystemLanguage l) ? l : SystemLanguage.English;

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			// Only sets QuitRequested for the host to see; Unity's Quit closes the player.
			Host.QuitRequested = true;
		}

		/// <summary>
		/// Only logged; Unity opens the address in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	/// <summary>Kept in playerprefs.txt in the data folder, one line a key: key, type (i, f or s) and value, tab-separated.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, KeyValuePair<char, string>> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, KeyValuePair<char, string>> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, KeyValuePair<char, string>>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							if (parts.Length == 3 && parts[1].Length == 1) prefs[parts[0]] = new KeyValuePair<char, string>(parts[1][0], parts[2]);
						}
				}
				return prefs;
			}
		}

		static string Get(string key, char type) { return Prefs.TryGetValue(key, out var v) && v.Key == type ? v.Value : null; }

		static void Set(string key, char type, string value)
		{
			// Tabs and newlines become spaces, and each set rewrites the whole file at once; Unity
			// keeps values as given and writes them to disk on Save or on quit.
			Prefs[key] = new KeyValuePair<char, string>(type, value.Replace('\t', ' ').Replace('\n', ' '));
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value.Key + "\t" + p.Value.Value));
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
	}

	/// <summary>The host's side of the engine: the player (player/) builds the scene, then drives the frames and the input.</summary>
	public static class Host
	{
		/// <summary>True while the scene is built: behaviours wait for LoadScene before their Awake.</summary>
		public static bool Loading;
		public static bool QuitRequested;

		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static List<Action> nextFrame = new List<Action>();
		static bool pointerDown, keyPressed;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		sealed class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object waitingOn;
			public int frame;
			public float until;
			public Coroutine handle = new Coroutine();
		}

		public static void LoadScene()
		{
			Loading = false;
			foreach (GameObject go in GameObject.All.ToList())
				if (go.inScene && go.activeInHierarchy) WakeObject(go);
		}

		public static void MakePrefab(GameObject go)
		{
			go.inScene = false;
			foreach (Transform child in go.transform) MakePrefab(child.gameObject);
		}

		public static void NextFrame(Action action) { nextFrame.Add(action); }

		public static void SetPointer(Vector3 position, bool down)
		{
			Input.mousePosition = position;
			Input.buttonDown |= down && !pointerDown;
			Input.buttonUp |= !down && pointerDown;
			Input.button = pointerDown = down;
		}

		public static void SetTouches(params Vector2[] points)
		{
			Input.touchList = points.Select(p => new Touch { position = p }).ToArray();
			if (points.Length > 0) Input.mousePosition = points[0];
		}

		public static void PressKey(KeyCode key)
		{
			Input.keysDown.Add(key);
		}

		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }

		/// <summary>One frame: the clock, the delayed actions, pending Starts, OnMouseDown, Update, coroutines, then the destroys.</summary>
		public static void Frame()
		{
			// Time moves by a fixed step each frame, 1/targetFrameRate or else 1/30 s, even for
			// realtimeSinceStartup, which in Unity follows the wall clock.
			float delta = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			Time.deltaTime = delta;
			Time.time += delta;
			Time.realtimeSinceStartup += delta;
			Time.frameCount++;

			List<Action> actions = nextFrame;
			nextFrame = new List<Action>();
			foreach (Action action in actions) Run(action);

			RunStarts();
			if (Input.buttonDown) MouseDown();
			foreach (MonoBehaviour mb in Behaviours().ToList())
				if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "Update");
			StepRoutines();
			DestroyPending();
			Input.buttonDown = Input.buttonUp = false;
			Input.keysDown.Clear();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return GameObject.All.Where(g => g.inScene && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());
		}

		static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in Behaviours().ToList())
				if (mb.awoken && !mb.destroyed) Call(mb, message, args);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in pendingStart.ToList())
			{
				if (mb.destroyed) { pendingStart.Remove(mb); continue; }
				if (mb.started || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				pendingStart.Remove(mb);
				mb.started = true;
				Call(mb, "Start");
			}
		}

		/// <summary>OnMouseDown goes to the topmost active object with a Collider2D whose renderer lies under the pointer.</summary>
		static void MouseDown()
		{
			Camera camera = Camera.main;
			Vector3 world = Input.mousePosition;
			if (camera != null)
			{
				float unitsPerPixel = 2 * camera.orthographicSize / Screen.height;
				world = camera.transform.position + (Input.mousePosition - new Vector3(Screen.width / 2f, Screen.height / 2f)) * unitsPerPixel;
			}
			// Unity sends OnMouseDown to the collider the pointer ray hits; here the renderer's
			// bounds of objects with a Collider2D are tested and the largest sortingLayerID, then
			// sortingOrder, wins.
			Renderer top = GameObject.Live
				.Where(g => g.GetComponent<Collider2D>() != null && g.renderer != null && g.renderer.bounds.Contains(world))
				.Select(g => g.renderer)
				.OrderBy(r => r.sortingLayerID).ThenBy(r => r.sortingOrder).LastOrDefault();
			if (top != null)
				foreach (MonoBehaviour mb in top.gameObject.GetComponents<MonoBehaviour>()) Call(mb, "OnMouseDown");
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			pendingStart.Add(mb);
			Call(mb, "Awake");
		}

		static void WakeObject(GameObject go)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
		}

		/// <summary>An object that became active in the scene wakes with its active children.</summary>
		internal static void OnActivated(GameObject go)
		{
			if (Loading || !go.inScene || !go.activeInHierarchy) return;
			WakeObject(go);
			foreach (Transform child in go.transform)
				if (child.gameObject.active) OnActivated(child.gameObject);
		}

		internal static object Call(object target, string method, params object[] args)
		{
			Type type = target.GetType();
			string key = type.FullName + "." + method;
			if (!methods.TryGetValue(key, out MethodInfo info))
			{
				for (Type t = type; t != null && info == null; t = t.BaseType)
					info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
				methods[key] = info;
			}
			if (info == null) return null;
			try
			{
				object result = info.Invoke(target, args);
				if (result is IEnumerator routine && target is MonoBehaviour mb) Host.StartCoroutine(mb, routine);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static void Run(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Routine { owner = owner };
			r.stack.Push(routine);
			Advance(r);
			if (r.stack.Count > 0) routines.Add(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines.Where(r => r.owner == owner).ToList())
			{
				r.stack.Clear();
				routines.Remove(r);
			}
		}

		/// <summary>Runs the routine up to its next yield and notes what it waits for.</summary>
		static void Advance(Routine r)
		{
			while (r.stack.Count > 0)
			{
				bool more;
				try { more = r.stack.Peek().MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; r.stack.Clear(); }
				if (!more)
				{
					if (r.stack.Count > 0) r.stack.Pop();
					continue;
				}
				object current = r.stack.Peek().Current;
				if (current is IEnumerator nested) { r.stack.Push(nested); continue; }
				r.waitingOn = current;
				r.frame = Time.frameCount;
				if (current is WaitForSeconds wait) r.until = Time.time + wait.seconds;
				return;
			}
			r.handle.done = true;
		}

		static void StepRoutines()
		{
			foreach (Routine r in routines.ToList())
			{
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (r.frame >= Time.frameCount) continue;
				object w = r.waitingOn;
				if (w is WaitForSeconds && Time.time < r.until - 1e-4f) continue;
				// A WWW is waited for on the spot, holding up the frame, whereas Unity lets frames
				// go on while it downloads.
				if (w is WWW www) www.Wait();
				if (w is Coroutine c && !c.done) continue;
				Advance(r);
				if (r.stack.Count == 0) routines.Remove(r);
			}
		}

		static void DestroyPending()
		{
			foreach (Object obj in destroyQueue.ToList()) DestroyNow(obj);
			destroyQueue.Clear();
		}

		/// <summary>
		/// No OnDestroy or OnDisable message is sent here, unlike Unity.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (Component c in go.components) c.destroyed = true;
				GameObject.All.Remove(go);
			}
			else if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		/// <summary>Copies a GameObject tree with its components, noting each original and its copy in map.</summary>
		internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag, layer = source.layer, active = source.active };
			var from = (RectTransform)source.transform;
			var to = (RectTransform)copy.transform;
			to.localPosition = from.localPosition;
			to.localScale = from.localScale;
			to.sizeDelta = from.sizeDelta;
			to.offsetMax = from.offsetMax;
			if (parent != null) to.SetParent(parent, false);
			map[source] = copy;
			map[from] = to;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				// Every field is copied, private and unserialized ones too, where Unity's
				// Instantiate copies only serialized fields.
				Component clone = (Component)c.ShallowCopy();
				clone.gameObject = copy;
				clone.destroyPending = false;
				if (clone is MonoBehaviour mb) mb.awoken = mb.started = false;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform) CloneTree(child.gameObject, to, map);
			return copy;
		}

		/// <summary>Points the copy's references into the copy: fields, lists, arrays and UI event calls.</summary>
		internal static void Remap(object copy, Dictionary<object, object> map)
		{
			if (!(copy is Component) || copy is Transform) return;
			for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, RemapValue(f.GetValue(copy), map));
		}

		internal static object RemapValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string) return value;
			if (value is Object && map.TryGetValue(value, out object mapped)) return mapped;
			if (value is Events.UnityEventBase ev) return ev.Copy(map);
			if (value is Array array && !array.GetType().GetElementType().IsPrimitive)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(RemapValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is Array primitives) return primitives.Clone();
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(RemapValue(item, map));
				return copy;
			}
			if (value is IDictionary dict && value.GetType().IsGenericType)
			{
				var copy = (IDictionary)Activator.CreateInstance(value.GetType());
				foreach (DictionaryEntry e in dict) copy[e.Key] = RemapValue(e.Value, map);
				return copy;
			}
			return value;
		}
	}
}
