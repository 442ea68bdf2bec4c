using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using InControl;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and the saved figures are shared by the whole run.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a scene through the host from a clean slate, runs host commands and reads what the game
/// shows and logs.
/// </summary>
static class Scene
{
	private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
	private static StringWriter log = new StringWriter();

	public static string Log { get { return log.ToString(); } }
	public static TSGameController Game { get { return TSGameController.s_Instance; } }

	public static void Reset ()
	{
		PlayerPrefs.DeleteAll();
		InputManager.Devices.Clear();
		PlayGames.scores.Clear();
		PlayGames.achievements.Clear();
		Advertisement.result = ShowResult.Finished;
		InAppBilling.Paid = false;
		TSCommons.nTimesTutorial = 0;
		SystemInfo.systemMemorySize = 4096;
		SystemInfo.processorCount = 4;
		Screen.width = 1920;
		Screen.height = 1080;
		Time.timeScale = 1f;
		Console.SetOut(log = new StringWriter());
	}

	/// <summary>
	/// prefs are "KEY VALUE" pairs, saved before the scene starts.
	/// </summary>
	public static TSGameController Load (string scene = "TSMain", params string[] prefs)
	{
		Reset();
		foreach (string pref in prefs)
			Program.Run("pref " + pref);
		Program.Load(scene);
		return Game;
	}

	/// <summary>
	/// Past the tutorial: wave 1 has just begun.
	/// </summary>
	public static TSGameController Started (string scene = "TSMain", params string[] prefs)
	{
		Load(scene, prefs);
		Run("call GameController BtnCloseTutorialPopUpClicked", "wait 4.6");
		return Game;
	}

	public static void Run (params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	public static void Call (string method, params string[] args)
	{
		Program.Call("GameController", method, args);
	}

	public static bool Shown (string name) { return GameObject.Find(name) != null; }
	public static string Text (string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	public static int Count (string name) { return EngineLoop.Scene.Count(o => o.name == name && o.activeInHierarchy); }
	public static string Banner { get { return Game.m_effect_sync.m_text; } }

	public static T Get<T> (object target, string field)
	{
		return (T)target.GetType().GetField(field, Any).GetValue(target);
	}

	public static void Set (object target, string field, object value)
	{
		target.GetType().GetField(field, Any).SetValue(target, value);
	}

	public static object Invoke (object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, Any).Invoke(target, args);
	}
}
