// Stand-in for the Unity engine: time, logging, saved preferences, the application and the device
// (screen, input, system), the camera and the physics ray test. There is no device here: the
// screen is a landscape phone's, the language English, and input comes from the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// Kept in memory for the run.
	/// </summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static bool HasKey (string key) { return ints.ContainsKey(key); }
		public static int GetInt (string key, int defaultValue = 0) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt (string key, int value) { ints[key] = value; }
		public static void DeleteAll () { ints.Clear(); }
		public static void Save () { }
	}

	public enum SystemLanguage
	{
		Chinese,
		English,
		French,
		German,
		Italian,
		Japanese,
		Korean,
		Portuguese,
		Russian,
		Spanish
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		/// <summary>
		/// Hands the level to the host, which loads it after the current command or frame.
		/// </summary>
		public static void LoadLevel (string name)
		{
			Debug.Log("LoadLevel " + name);
			EngineLoop.requestedLevel = name;
		}
	}

	/// <summary>
	/// Read from this machine.
	/// </summary>
	public static class SystemInfo
	{
		public static int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
		public static int processorCount = Environment.ProcessorCount;
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		internal static KeyCode released, up;

		public static bool GetKeyUp (KeyCode key)
		{
			return key == up;
		}

		/// <summary>
		/// The host releases a key; GetKeyUp sees it during the next frame.
		/// </summary>
		public static void ReleaseKey (KeyCode key)
		{
			released = key;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Color backgroundColor;

		/// <summary>
		/// The enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get { return EngineLoop.Live().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// The ray from the camera through a point of the view, (0, 0) bottom left to (1, 1) top right.
		/// </summary>
		public Ray ViewportPointToRay (Vector3 point)
		{
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
			Vector3 local = new Vector3((point.x * 2 - 1) * tan * aspect, (point.y * 2 - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public static class Physics
	{
		/// <summary>
		/// The play plane y = 0 is the only collider.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float t = ray.direction.y == 0 ? -1 : -ray.origin.y / ray.direction.y;
			if (t < 0)
				return false;
			hit.point = ray.origin + ray.direction * t;
			return true;
		}
	}
}
