// Stand-in for Unity's player loop and its services: Time, Input, Screen, SceneManager,
// Application, PlayerPrefs and Debug. Host is the stand-in-only entry for the program that plays
// the engine's part: Host.Step runs one frame, Host.scenes holds the scene builders that
// SceneManager.LoadScene loads by name, and Host.keys, Host.mouseButtons and Host.mousePosition
// are what the player holds during the next frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static readonly HashSet<int> mouseButtons = new HashSet<int>();
		public static Vector3 mousePosition;
		public static string scene { get; private set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static string pendingScene;

		/// One frame: Start for new scripts, FixedUpdate, the physics step, Update, the frame's
		/// destroys, then a pending scene load.
		public static void Step(float deltaTime = 1f / 60f)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			Input.BeginFrame();
			InControl.InputManager.BeginFrame();
			MonoBehaviour[] live = behaviours.ToArray();
			foreach (MonoBehaviour b in live)
				if (!b.started && Runs(b))
				{
					b.started = true;
					GameObject.Send(b, "Start");
				}
			// FixedUpdate runs exactly once per Step, with the same deltaTime as Update. Unity
			// instead runs it on a fixed timestep, zero or more times per frame.
			foreach (MonoBehaviour b in live)
				if (b.started && Runs(b))
					GameObject.Send(b, "FixedUpdate");
			Physics2D.Step(deltaTime);
			foreach (MonoBehaviour b in live)
				if (b.started && Runs(b))
					GameObject.Send(b, "Update");
			DestroyPending();
			if (pendingScene != null)
				LoadScene();
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void LoadScene()
		{
			foreach (GameObject o in objects.ToArray())
				if (o.transform.parent == null && !o.persistent)
					DestroyNow(o);
			DestroyPending();
			scene = pendingScene;
			pendingScene = null;
			scenes[scene]();
		}

		static void DestroyPending()
		{
			while (toDestroy.Count > 0)
			{
				Object[] batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
			behaviours.RemoveAll(b => b.destroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			if (obj is GameObject g)
			{
				g.transform.SetParent(null, false);
				DestroyTree(g);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour b)
					Disable(b, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else if (!(obj is Component))
			{
				obj.destroyed = true;
			}
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToArray())
				DestroyTree(child.gameObject);
			bool active = g.activeInHierarchy;
			foreach (Component c in g.components.ToArray())
			{
				if (c is MonoBehaviour b)
					Disable(b, active);
				c.destroyed = true;
			}
			g.destroyed = true;
			objects.Remove(g);
		}

		static void Disable(MonoBehaviour b, bool active)
		{
			if (b.awoken && b.enabled && active)
				GameObject.Send(b, "OnDisable");
			if (b.awoken)
				GameObject.Send(b, "OnDestroy");
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { Space, LeftArrow, RightArrow, UpArrow, DownArrow }

	public static class Input
	{
		static HashSet<KeyCode> keysBefore = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		static HashSet<int> buttonsBefore = new HashSet<int>(), buttonsDown = new HashSet<int>();

		internal static void BeginFrame()
		{
			keysDown = new HashSet<KeyCode>(Host.keys.Except(keysBefore));
			keysBefore = new HashSet<KeyCode>(Host.keys);
			buttonsDown = new HashSet<int>(Host.mouseButtons.Except(buttonsBefore));
			buttonsBefore = new HashSet<int>(Host.mouseButtons);
		}

		public static Vector3 mousePosition { get { return Host.mousePosition; } }
		public static bool GetKey(KeyCode key) { return Host.keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return Host.mouseButtons.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height can be set here. In Unity they are read-only and change through
		/// Screen.SetResolution.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static class Application
	{
		/// <summary>
		/// This is always true. In Unity it is false in the editor outside Play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
	}

	/// Kept for the run of the program.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// Loads at the end of the frame, as Unity does.
		public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
	}
}
