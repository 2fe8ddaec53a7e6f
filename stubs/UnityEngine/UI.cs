// Stand-in for Unity's UI, events, Animator and WWW (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// written from the scripts' calls, not from Unity's source. Nothing here draws: the host hits no UI over the canvas.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>Runtime listeners, and persistent calls: what the inspector wires (a target, a method, fixed arguments).</summary>
	public abstract class UnityEventBase
	{
		sealed class PersistentCall
		{
			public Object target;
			public string method;
			public object[] args;
		}

		List<PersistentCall> calls = new List<PersistentCall>();
		protected List<Delegate> listeners = new List<Delegate>();

		public void AddPersistentListener(Object target, string method, params object[] args)
		{
			calls.Add(new PersistentCall { target = target, method = method, args = args });
		}

		protected void InvokeAll(object[] eventArgs)
		{
			foreach (PersistentCall call in calls.ToList())
			{
				if (call.target == null) continue;
				object[] args = call.args.Length > 0 ? call.args : eventArgs;
				MethodInfo info = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
					.FirstOrDefault(m => m.Name == call.method && m.GetParameters().Length == args.Length
						&& m.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(ok => ok));
				if (info == null) args = new object[0];
				info = info ?? call.target.GetType().GetMethod(call.method, new Type[0]);
				if (info == null) { Debug.LogError("No method " + call.method + " on " + call.target.GetType().Name); continue; }
				try
				{
					object result = info.Invoke(call.target, args);
					if (result is System.Collections.IEnumerator routine && call.target is MonoBehaviour mb) mb.StartCoroutine(routine);
				}
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
			foreach (Delegate listener in listeners.ToList())
			{
				try { listener.DynamicInvoke(eventArgs); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
		}

		/// <summary>The copy that Instantiate makes: persistent targets and arguments point into the copied tree.</summary>
		internal UnityEventBase Copy(Dictionary<object, object> map)
		{
			var copy = (UnityEventBase)MemberwiseClone();
			copy.listeners = new List<Delegate>(listeners);
			copy.calls = calls.Select(c => new PersistentCall
			{
				target = (Object)Host.RemapValue(c.target, map),
				method = c.method,
				args = c.args.Select(a => Host.RemapValue(a, map)).ToArray()
			}).ToList();
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { InvokeAll(new object[0]); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text = "";
		public Font font;
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Behaviour
	{
		bool on;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	public class ScrollRect : Behaviour
	{
		Vector2 position;
		public Vector2 velocity;
		public float decelerationRate = 0.135f;
		public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();

		/// <summary>
		/// This stub only stores the position and raises onValueChanged when it changes, whereas
		/// Unity's ScrollRect derives it from the content and viewport bounds and moves the content
		/// when it is set.
		/// </summary>
		public Vector2 normalizedPosition
		{
			get { return position; }
			set
			{
				if (position == value) return;
				position = value;
				onValueChanged.Invoke(value);
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return position.x; }
			set { normalizedPosition = new Vector2(value, position.y); }
		}
	}

	public class LayoutElement : Behaviour
	{
		public float minWidth, minHeight;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public int pixelDragThreshold = 10;
		/// <summary>
		/// Always false in this stub, for any pointer id, whereas Unity's EventSystem raycasts the
		/// pointer against UI and returns true over a UI object.
		/// </summary>
		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	/// <summary>Keeps its parameters; plays nothing.</summary>
	public class Animator : Behaviour
	{
		internal Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public float speed = 1f;

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which sets the trigger parameter until a
		/// transition consumes it.
		/// </summary>
		public void SetTrigger(string name) { }
	}

	/// <summary>A real HTTP GET. The environment variable COLORING_WEB (e.g. http://127.0.0.1:8080) sends it to a
	/// server on this machine in place of the URL's scheme and host.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> request;

		public WWW(string url)
		{
			string web = Environment.GetEnvironmentVariable("COLORING_WEB");
			if (!string.IsNullOrEmpty(web))
			{
				var uri = new Uri(url);
				url = web.TrimEnd('/') + uri.PathAndQuery;
			}
			Debug.Log("WWW GET " + url);
			request = client.GetByteArrayAsync(url);
		}

		/// <summary>The host waits for the answer, so a run does not depend on how fast the server is.</summary>
		internal void Wait() { ((IAsyncResult)request).AsyncWaitHandle.WaitOne(); }
		public byte[] bytes { get { return request.IsCompletedSuccessfully ? request.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}
}
