// Stands in for the Unity engine: time, screen, input, logging, JSON, the data folder, scenes and
// the frame loop that runs the scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Game time at the start of this frame; each frame is one fixed step long.
		/// </summary>
		public static float time { get; internal set; }
		public static float deltaTime => 0.02f;
	}

	public static class Screen
	{
		public static int width => 1200;
		public static int height => 800;
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		static readonly HashSet<int> s_mouseButtons = new HashSet<int>();

		public static bool anyKey => s_keys.Count > 0 || s_mouseButtons.Count > 0;

		public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key);

		public static bool GetMouseButtonDown(int button) => s_mouseButtons.Contains(button);

		/// <summary>
		/// Stand-in only: the key goes down in the next frame and up after it.
		/// </summary>
		public static void Press(KeyCode key) => s_keys.Add(key);

		/// <summary>
		/// Stand-in only: the mouse button goes down in the next frame and up after it.
		/// </summary>
		public static void PressMouseButton(int button) => s_mouseButtons.Add(button);

		internal static void Release()
		{
			s_keys.Clear();
			s_mouseButtons.Clear();
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class JsonUtility
	{
		// Public fields, enums as numbers, as Unity writes them.
		static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), s_options);

		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, s_options);
	}

	public static class Application
	{
		static string s_persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "HammerTime");

		/// <summary>
		/// A folder under the user's home, created when missing. The setter is the stand-in's,
		/// for tests.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(s_persistentDataPath);
				return s_persistentDataPath;
			}
			set => s_persistentDataPath = value;
		}
	}

	/// <summary>
	/// Stand-in only: the part of the Unity player that holds the loaded scene and runs frames.
	/// </summary>
	public static class PlayerLoop
	{
		static readonly List<GameObject> s_roots = new List<GameObject>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static string s_pendingScene;
		static int s_frameCount;

		public static string sceneName { get; private set; }

		/// <summary>
		/// Registers a scene by the method that builds its objects.
		/// </summary>
		public static void AddScene(string name, Action build) => s_scenes[name] = build;

		/// <summary>
		/// Every object of the loaded scene, each before its children.
		/// </summary>
		public static IEnumerable<GameObject> SceneObjects() => s_roots.ToList().SelectMany(i_tree);

		/// <summary>
		/// One frame: Start for each script that has not started, then Update for each. Objects
		/// made during the frame start in the next one. A scene asked for during the frame
		/// replaces the loaded one at its end.
		/// </summary>
		public static void RunFrame()
		{
			Time.time = s_frameCount++ * Time.deltaTime;
			List<MonoBehaviour> l_scripts = SceneObjects().SelectMany(obj => obj.Components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour l_script in l_scripts.Where(script => !script.m_started))
			{
				l_script.m_started = true;
				i_call(l_script, "Start");
			}
			foreach (MonoBehaviour l_script in l_scripts)
			{
				i_call(l_script, "Update");
			}
			Input.Release();
			if (s_pendingScene != null)
			{
				sceneName = s_pendingScene;
				s_pendingScene = null;
				s_roots.Clear();
				s_scenes[sceneName]();
			}
		}

		internal static void LoadScene(string name)
		{
			if (s_scenes.ContainsKey(name))
			{
				s_pendingScene = name;
			}
			else
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded");
			}
		}

		internal static void AddRoot(GameObject obj) => s_roots.Add(obj);

		internal static void RemoveRoot(GameObject obj) => s_roots.Remove(obj);

		static IEnumerable<GameObject> i_tree(GameObject obj)
		{
			yield return obj;
			for (int i = 0; i < obj.transform.childCount; i++)
			{
				foreach (GameObject l_object in i_tree(obj.transform.GetChild(i).gameObject))
				{
					yield return l_object;
				}
			}
		}

		/// <summary>
		/// Calls a script's own Start or Update, private as Unity lets them be. An exception is
		/// logged and the frame goes on, as in Unity.
		/// </summary>
		static void i_call(MonoBehaviour script, string method)
		{
			try
			{
				script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(script, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		/// <summary>
		/// The scene replaces the loaded one at the end of this frame.
		/// </summary>
		public static void LoadScene(string sceneName) => PlayerLoop.LoadScene(sceneName);

		public static void LoadScene(string sceneName, LoadSceneMode mode) => PlayerLoop.LoadScene(sceneName);
	}
}
