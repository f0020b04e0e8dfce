// Stand-in for the Unity engine, not a rebuild of it: only what these scripts call, with PlayerPrefs
// in memory and a frame loop (Engine.Run) in place of the player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Rect
	{
		public float width, height;

		/// <summary>
		/// x and y are dropped in this stub, unlike Unity's Rect, which keeps them as its position.
		/// </summary>
		public Rect(float x, float y, float width, float height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public static readonly Color red = new Color(1, 0, 0, 1);

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Time
	{
		public static float timeScale = 1, deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static string loadedLevelName;

		public static void LoadLevel(string name)
		{
			// Here the name is only recorded and logged; Unity loads the named scene.
			loadedLevelName = name;
			Debug.Log("LoadLevel " + name);
		}

		public static void OpenURL(string url)
		{
			// This stub only logs; Unity opens the URL.
			Debug.Log("OpenURL " + url);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForFixedUpdate
	{
	}

	public class Component
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition, localEulerAngles;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartRoutine(routine);
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)Engine.Call(this, methodName));
		}

		public void Invoke(string methodName, float time)
		{
			StartCoroutine(Later(methodName, time));
		}

		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Engine.Call(this, methodName);
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class CharacterController : Behaviour
	{
	}

	public class GameObject
	{
		public string name, tag = "Untagged";
		public Transform transform;
		bool active = true;
		List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public void SetActive(bool value)
		{
			if (value == active)
				return;
			active = value;
			foreach (Component component in components.ToArray())
				if (value)
					Wake(component);
				else
					Engine.Call(component, "OnDisable");
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (active)
				Wake(component);
			return component;
		}

		// As in Unity: a script gets OnEnable each time it wakes, and Start before its first frame.
		static void Wake(Component component)
		{
			MonoBehaviour script = component as MonoBehaviour;
			if (script == null)
				return;
			// OnEnable and Start reach a script here even when its enabled is false, and Awake is
			// never sent; Unity sends Awake first and withholds OnEnable and Start from disabled
			// scripts.
			Engine.Call(script, "OnEnable");
			if (!script.started)
			{
				script.started = true;
				Engine.Call(script, "Start");
			}
		}

		public T GetComponent<T>() where T : Component
		{
			return components.Find(c => c is T) as T;
		}

		public void SendMessage(string methodName, object value = null)
		{
			// A component without the method is skipped silently, whereas Unity's default
			// SendMessage logs an error when no component receives the message.
			foreach (Component component in components.ToArray())
				Engine.Call(component, methodName, value == null ? new object[0] : new object[] { value });
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.Find(o => o.active && o.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(o => o.active && o.tag == tag).ToArray();
		}
	}

	// The player's part: the scene's objects, and frames that resume the routines whose wait is over.
	public static class Engine
	{
		const float FrameLength = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();

		class Routine
		{
			public IEnumerator body;
			public float wait;
		}

		// Calls a script's method by name, private ones too; a missing one is skipped.
		internal static object Call(object target, string methodName, params object[] args)
		{
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method == null ? null : method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		// Unloads the scene: its objects are disabled and dropped, with all routines.
		public static void Clear()
		{
			foreach (GameObject o in objects.ToArray())
				o.SetActive(false);
			objects.Clear();
			routines.Clear();
		}

		internal static void StartRoutine(IEnumerator body)
		{
			Routine routine = new Routine();
			routine.body = body;
			if (Resume(routine))
				routines.Add(routine);
		}

		static bool Resume(Routine routine)
		{
			if (!routine.body.MoveNext())
				return false;
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.wait = wait == null ? 0 : wait.seconds;
			return true;
		}

		public static void Run(float seconds)
		{
			for (int frame = (int)Math.Round(seconds / FrameLength); frame > 0; frame--)
			{
				Time.deltaTime = FrameLength * Time.timeScale;
				foreach (Routine routine in routines.ToArray())
				{
					routine.wait -= Time.deltaTime;
					if (routine.wait < 0.0001f && !Resume(routine))
						routines.Remove(routine);
				}
			}
		}
	}
}
