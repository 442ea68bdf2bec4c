// The start: does the engine's part for the game's scripts. It builds a scene as the editor's scene
// file would hold it, runs the engine stand-in's loop and passes the player's commands on (README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using InControl;
using TS.InAppPurchase;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class Program
	{
		/// <summary>
		/// Instance members of either visibility, so Call and Set reach private methods and fields,
		/// and the scene builder sees private [SerializeField] fields; static members are left out.
		/// </summary>
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		/// <summary>
		/// Parsing with the invariant culture means a number in a command always uses a dot,
		/// whatever the machine's locale, so "0.5" reads as one half.
		/// </summary>
		private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		/// <summary>
		/// Lengths for the GameObject[] fields that Game fills by name; any other array field gets
		/// 3 objects, so continueBtns becomes continueBtns0 to continueBtns3.
		/// </summary>
		private static readonly Dictionary<string, int> arraySizes = new Dictionary<string, int>
		{
			{ "continueBtns", 4 }, { "productImages", 2 }, { "blueSpaceShips", 20 }, { "redSpaceShips", 20 }
		};

		public static void Main (string[] args)
		{
			// With no argument the single-player scene is built; then each line of standard input
			// is one command, until input ends and ReadLine returns null.
			Load(args.Length > 0 ? args[0] : "TSMain");
			string line;
			while ((line = Console.ReadLine()) != null)
				Run(line);
		}

		//----------------------------------------------
		public static void Load (string scene)
		//----------------------------------------------
		{
			// Only these three names build a scene; any other name, including a level asked for by
			// a script, prints a note and leaves the current scene in place, since the return
			// comes before Clear.
			if (scene != "TSMain" && scene != "TSTwoPlayers" && scene != "Demos")
			{
				Console.WriteLine("(" + scene + " is not in this project)");
				return;
			}
			EngineLoop.Clear();
			if (scene == "Demos")
				Demos();
			else
				Game(scene == "TSTwoPlayers");
			// The scene wakes and starts before the player can do anything.
			EngineLoop.Frame(1f / 60);
		}

		//----------------------------------------------
		public static void Run (string line)
		//----------------------------------------------
		{
			// Empty entries are dropped, so extra spaces are harmless and a blank line gives an
			// empty array, which the switch maps to the "" case.
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Any failure, such as a missing word, a bad number or an exception inside an invoked
			// method, becomes one error line so the loop keeps reading.
			try
			{
				switch (w.Length == 0 ? "" : w[0])
				{
				case "": break;
				case "wait":
					// wait takes seconds and runs that many 60 Hz frames, rounded: "wait 0.5"
					// gives 30 frames, "wait 0.01" gives 0.6 and rounds to 1, and zero or a
					// negative runs none.
					for (int i = (int)Math.Round(float.Parse(w[1], Inv) * 60); i > 0; --i)
					{
						EngineLoop.Frame(1f / 60);
						// A level a script asks for is loaded between frames, so the rest of the
						// wait runs in the new scene.
						LoadRequestedLevel();
					}
					break;
				case "call": Call(w[1], w[2], w.Skip(3).ToArray()); break;
				case "set": Set(w[1], w[2], w[3]); break;
				case "key": Input.ReleaseKey(Enum.Parse<KeyCode>(w[1])); break;
				case "pad":
					// Devices are added until index pad exists, so "pad 2 ..." on an empty list
					// adds three; the control is then found by its public field name, and an
					// unknown name makes GetField return null, which ends as a printed error.
					int pad = int.Parse(w[1]);
					while (InputManager.Devices.Count <= pad)
						InputManager.Devices.Add(new InputDevice());
					((InputControl)typeof(InputDevice).GetField(w[2]).GetValue(InputManager.Devices[pad])).SetValue(float.Parse(w[3], Inv));
					break;
				case "pref": PlayerPrefs.SetInt(w[1], int.Parse(w[2])); break;
				// With no box open, the ?. makes dismiss do nothing.
				case "dismiss": AndroidMessage.Open?.Ok(); break;
				case "show": Show(); break;
				case "load": Load(w[1]); break;
				default: Console.WriteLine("unknown command: " + w[0]); break;
				}
			}
			catch (Exception e)
			{
				// Exceptions from a method run through reflection arrive wrapped in a
				// TargetInvocationException, so the inner message is shown when there is one.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
			// Checked after every command too, so a call or key that asks for a level switches
			// scenes at once, not only during wait.
			LoadRequestedLevel();
		}

		private static void LoadRequestedLevel ()
		{
			// The request is taken and cleared before Load, so each request loads once; a request
			// made during Load's own first frame survives until the next check.
			string level = EngineLoop.requestedLevel;
			EngineLoop.requestedLevel = null;
			if (level != null)
				Load(level);
		}

		/// <summary>
		/// What a button, a collision or another script does: calls the method on the object's components.
		/// </summary>
		public static void Call (string objectName, string methodName, params string[] args)
		{
			// In Unity, GameObject.Find returns only active objects, hence "active" in the
			// message; a missing object leaves go null and gives the same message.
			GameObject go = GameObject.Find(objectName);
			MethodInfo method = null;
			// The first component in GetComponents order with a method of that name wins, and
			// method is set inside the lambda as it searches; with overloads, the first one
			// GetMethods lists is taken, whatever its parameter count.
			Component target = go?.GetComponents<Component>().FirstOrDefault(c => (method = c.GetType().GetMethods(Fields).FirstOrDefault(m => m.Name == methodName)) != null);
			if (target == null)
			{
				Console.WriteLine("no " + methodName + " on an active " + objectName);
				return;
			}
			// Each parameter takes the word at its position; missing words fall to Arg's defaults
			// and extra words are ignored.
			object[] values = method.GetParameters().Select((p, i) => Arg(p, i < args.Length ? args[i] : null)).ToArray();
			object result = method.Invoke(target, values);
			// Only a non-void result prints, as "Method = value".
			if (method.ReturnType != typeof(void))
				Console.WriteLine(methodName + " = " + result);
		}

		/// <summary>
		/// What the inspector or another script sets: the field on the object's components.
		/// </summary>
		private static void Set (string objectName, string fieldName, string value)
		{
			GameObject go = GameObject.Find(objectName);
			FieldInfo field = null;
			// As in Call, the first component whose type has a field of that name is the one set.
			Component target = go?.GetComponents<Component>().FirstOrDefault(c => (field = c.GetType().GetField(fieldName, Fields)) != null);
			if (target == null)
				Console.WriteLine("no " + fieldName + " on an active " + objectName);
			else
				field.SetValue(target, Value(field.FieldType, value));
		}

		private static object Arg (ParameterInfo p, string s)
		{
			Type t = p.ParameterType;
			// A missing word uses the declared default if there is one; otherwise Quaternion gets
			// identity rather than default(Quaternion), other value types their zero value and
			// reference types null.
			if (s == null)
				return p.HasDefaultValue ? p.DefaultValue : t == typeof(Quaternion) ? Quaternion.identity : t.IsValueType ? Activator.CreateInstance(t) : null;
			return Value(t, s);
		}

		private static object Value (Type t, string s)
		{
			if (t == typeof(Vector3))
			{
				// A vector is written x,y,z with no spaces, because Run splits on spaces:
				// "1,0,-2.5" gives (1, 0, -2.5); fewer than three parts throws, extra parts are
				// ignored.
				float[] v = s.Split(',').Select(x => float.Parse(x, Inv)).ToArray();
				return new Vector3(v[0], v[1], v[2]);
			}
			// The word is an object name looked up in the scene, giving null when no active object
			// has it.
			if (t == typeof(GameObject))
				return GameObject.Find(s);
			// Everything else goes through Convert.ChangeType, which covers numbers,
			// "true"/"false" and strings; an enum or other type it cannot convert to throws and is
			// printed as an error.
			return Convert.ChangeType(s, t, Inv);
		}

		private static void Show ()
		{
			// One line per object active in the hierarchy, with only the parts that tell it apart
			// from a plain object.
			foreach (GameObject go in EngineLoop.Scene.Where(o => o.activeInHierarchy))
			{
				string line = go.name + " at " + go.transform.position + " turned " + go.transform.rotation;
				Rigidbody body = go.rigidbody;
				Text text = go.GetComponent<Text>();
				EffectManager banner = go.GetComponent<EffectManager>();
				Camera camera = go.GetComponent<Camera>();
				Material material = go.renderer?.sharedMaterial;
				// The length of the difference from (1,1,1) is tested, so a change on any axis
				// shows the scale.
				if ((go.transform.localScale - new Vector3(1, 1, 1)).magnitude > 0)
					line += " scale " + go.transform.localScale;
				// A body is listed only while it moves.
				if (body != null && body.velocity.magnitude > 0)
					line += " velocity " + body.velocity;
				if (text != null)
					line += " text \"" + text.text + "\" " + text.color;
				if (banner != null)
					line += " banner \"" + banner.m_text + "\"";
				if (camera != null)
					line += " field of view " + camera.fieldOfView + " background " + camera.backgroundColor;
				if (material != null)
					line += " material " + material.name + " " + material;
				Console.WriteLine(line);
			}
			Console.WriteLine("time scale " + Time.timeScale);
		}

		//----------------------------------------------
		// Scenes
		//----------------------------------------------
		private static GameObject Make (string name, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
		{
			// Every scene object comes from here; the defaults give an untagged object at the
			// origin.
			GameObject go = new GameObject(name) { tag = tag };
			go.transform.position = new Vector3(x, y, z);
			return go;
		}

		private static Material Diffuse (string name)
		{
			// Each material is named after its object, so Show's material line tells them apart.
			return new Material(Shader.Find("Mobile/Diffuse")) { name = name };
		}

		private static T Prefab<T> (string name, string tag = "Untagged") where T : Component
		{
			// Each prefab carries a material named after it, a Rigidbody and the script T, and the
			// script is returned so a caller can keep it or its gameObject.
			GameObject go = EngineLoop.Prefab(Make(name, tag));
			go.AddComponent<Renderer>().sharedMaterial = Diffuse(name);
			go.AddComponent<Rigidbody>();
			return go.AddComponent<T>();
		}

		private static TSWave Wave (int enemies, params int[] weights)
		{
			// The weights line up with game.enemies: Wave(4, 80, 20) gives four enemies with Enemy
			// weighted 80 and Kamikaze 20.
			return new TSWave { name = "Wave" + enemies, nEnemies = enemies, timeToWaitFirstSpawn = 1f, spawnEnemyRateMin = 1f, spawnEnemyRateMax = 2f, enemyProb = weights };
		}

		private static void Game (bool twoPlayers)
		{
			GameObject cameraObject = Make("Main Camera", "MainCamera", 0, 15, 0);
			// Turning 90 degrees about x points the camera, 15 units up, straight down onto the
			// play plane.
			cameraObject.transform.rotation = Quaternion.AngleAxis(90, Vector3.right);
			Camera camera = cameraObject.AddComponent<Camera>();
			cameraObject.AddComponent<TSCameraShake>();
			Make("PerspectiveUICamera").AddComponent<GlitchEffect>();
			Make("Analytics", "Analytics").AddComponent<GoogleAnalyticsV3>();
			TSSoundController sound = Make("TSSoundController").AddComponent<TSSoundController>();
			// Two sources on one object: the first is kept for music, the second for effects.
			sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
			sound.fxSource = sound.gameObject.AddComponent<AudioSource>();
			Make("SocialManager").AddComponent<SocialManager>();
			Make("PurchaseManager").AddComponent<PurchaseManager>();

			TSGameController game = Make("GameController").AddComponent<TSGameController>();
			// Both game scenes share this builder; the flag and which results frame starts hidden
			// are what differ.
			game.isTwoPlayerMode = twoPlayers;
			game.difficultyIncreaseAsteroidCount = 100;
			game.gameCamera = camera;
			// Red starts at x = -8 and blue at +8, both tagged Player.
			game.redShip = Make("redShip", "Player", -8);
			game.redShip.AddComponent<TSPlayer>();
			game.blueShip = Make("blueShip", "Player", 8);
			game.blueShip.AddComponent<TSPlayer>();
			game.enemies = new[] { Prefab<TSEnemy>("Enemy", "Enemy"), Prefab<TSEnemy>("Kamikaze", "Enemy") };
			game.enemiesIndex = new[] { 0, 1 };
			game.enemyBoss = Prefab<TSFrigate>("BossFrigate", "Enemy");
			game.waves = new[] { Wave(3, 100, 0), Wave(4, 80, 20), Wave(5, 60, 40), Wave(6, 50, 50), Wave(8, 30, 70), Wave(1, 0, 0) };
			game.asteroids = new[] { Prefab<TSAsteroid>("Asteroid") };
			game.asteroidMaterials = new[] { Diffuse("Rock"), Diffuse("Ice") };
			game.powerUpPrefab = Prefab<TSPickup>("PowerUp", "Pickup").gameObject;
			game.fogMaterial = new Material(Shader.Find("Custom/Fog")) { name = "Fog" };
			game.fogMaterial.SetColor("_EmisColor", new Color(0.2f, 0.3f, 0.6f, 0.5f));
			Make("Fog", "Untagged", 0, -1, 0).AddComponent<Renderer>().sharedMaterial = game.fogMaterial;
			game.inGameMusic = new AudioClip { name = "InGameMusic" };
			game.fxBtn = new AudioClip { name = "Button" };

			// The rest of the inspector's fields as the scene holds them: an object named after each.
			foreach (FieldInfo f in typeof(TSGameController).GetFields(Fields).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(game) == null))
			{
				// Only fields still null are filled, so the assignments above must come first: a
				// GameObject gets an object named after the field, an array gets arraySizes' count
				// (3 otherwise) numbered from 0, a Component type gets an object with it added,
				// and other types stay null.
				if (f.FieldType == typeof(GameObject))
					f.SetValue(game, Make(f.Name));
				else if (f.FieldType == typeof(GameObject[]))
					f.SetValue(game, Enumerable.Range(0, arraySizes.GetValueOrDefault(f.Name, 3)).Select(i => Make(f.Name + i)).ToArray());
				else if (f.FieldType.IsSubclassOf(typeof(Component)))
					f.SetValue(game, Make(f.Name).AddComponent(f.FieldType));
			}
			// Labels and pictures sit on their panels; the store, the wait screen and the other mode's
			// results start hidden.
			foreach (GameObject go in EngineLoop.Scene.ToArray())
				if (Panel(go.name) != null && Panel(go.name) != go.name)
					go.transform.parent = GameObject.Find(Panel(go.name)).transform;
			// Hidden after the parenting, so labels moved under a frame hide with it; one player
			// hides the two-player frame, two players the other.
			foreach (string hidden in new[] { twoPlayers ? "gameOverFrame" : "gameOver2PFrame", "inGameStorePanel", "disablePanel" })
				GameObject.Find(hidden).SetActive(false);
		}

		private static string Panel (string name)
		{
			// Two-player names are tested first because gameOver2PFrame also starts with gameOver:
			// "gameOver2PScore" goes to gameOver2PFrame, "gameOverScore" to gameOverFrame, and a
			// frame maps to itself, which Game skips.
			if (name.StartsWith("gameOver2P") || name.EndsWith("2P"))
				return "gameOver2PFrame";
			if (name.StartsWith("gameOver"))
				return "gameOverFrame";
			if (name.StartsWith("btnBuy") || name.StartsWith("lblReward") || name.StartsWith("productImages"))
				return "inGameStorePanel";
			// Any other name returns null and stays at the top level.
			return name.StartsWith("continueLbl") ? "continueContainer" : null;
		}

		private static void Demos ()
		{
			// BasicExample reads pad 0, so one device is plugged in when there is none; an
			// existing one is kept.
			if (InputManager.Devices.Count == 0)
				InputManager.Devices.Add(new InputDevice());
			GameObject cube = Make("BasicExample");
			cube.AddComponent<Renderer>().sharedMaterial = Diffuse("Cube");
			cube.AddComponent<BasicExample.BasicExample>().padId = 0;

			DissolveShaderController ghost = Make("Ghost").AddComponent<DissolveShaderController>();
			ghost.meshes = new[] { Make("GhostBody"), Make("GhostCape") };
			foreach (GameObject mesh in ghost.meshes)
			{
				// Body and cape hang under the Ghost object.
				mesh.transform.parent = ghost.transform;
				mesh.AddComponent<Renderer>().sharedMaterial = Diffuse(mesh.name);
			}

			Make("DemoCapsule", "Untagged", -3, 2, 0).AddComponent<EGSWDemo_Capsule_Script>();

			GameObject missile = Make("Missile", "Untagged", 3, 2, 0);
			// The explosion is made as a prefab handed to the missile script.
			missile.AddComponent<Jalvobex.Demo.EGSWDemo_Missile_Script>().explosionPrefab = EngineLoop.Prefab(Make("Explosion"));
			Transform body = Make("Capsule", "Untagged", 3, 2, 0).transform;
			body.parent = missile.transform;
			Transform fire = Make("Particle System", "Untagged", 3, 1.5f, 0).transform;
			// Missile, its Capsule and the Particle System form a three-level chain, with the fire
			// half a unit below the rest.
			fire.parent = body;
			fire.gameObject.AddComponent<ParticleSystem>();
		}
	}
}
