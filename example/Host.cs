// Example host: plays the engine's part for the stand-in in stubs/. It registers the scenes in
// build order, builds each scene's objects as the scripts look them up, loads scene 0 and then
// reads a player's commands from standard input, one a line (see README.md).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part for the game. Each scene builder below makes the objects that the
/// scene's scripts look up by name or tag. Do turns one command line into Engine input and frames.
/// </summary>
public static class Host
{
	/// <summary>Game time of one frame, in seconds.</summary>
	public const float Step = 0.02f;

	/// <summary>
	/// The quit flag is tested before ReadLine, so after Application.Quit the loop ends without
	/// waiting for another line.
	/// </summary>
	public static void Main ()
	{
		Boot ();
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			// Only FormatException and IndexOutOfRangeException are reported and skipped, as for
			// "tap 5" or "wait x". Game code runs unwrapped, so these two from a script are caught
			// the same way, and any other exception ends the program.
			try {
				Do (line);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine ("bad arguments: " + line);
			}
		}
	}

	public static void Boot ()
	{
		// Clearing first lets Boot run again, as each test does, without appending a second copy.
		// The order gives 0 Loading, 1 StartScene, 2 TractorSelection, 3 LevelsManager, then
		// level1 at 4 through level15 at 18.
		Engine.Scenes.Clear ();
		Engine.Scenes.Add (("Loading", Loading));
		Engine.Scenes.Add (("StartScene", Menu));
		Engine.Scenes.Add (("TractorSelection", Garage));
		Engine.Scenes.Add (("LevelsManager", LevelMenu));
		for (int n = 1; n <= 15; n++)
			Engine.Scenes.Add (("level" + n, Level));
		// Set before Engine.Start, because Start loads scene 0 and runs its Awake calls at once.
		Screen.width = 1280;
		Screen.height = 720;
		Application.productName = "Tractor Parking";
		Application.bundleIdentifier = "com.example.game.tractor";
		Engine.Start ();
	}

	public static void Do (string line)
	{
		// A blank line gives an empty array, so FirstOrDefault is null and the line falls to the
		// unknown command branch.
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault ()) {
		case "wait":
			// Seconds become whole frames: "wait 0.1" is 0.1 / 0.02 = 5 frames, while "wait 0.01"
			// is 0.5, which Math.Round takes to the even 0, so no frame runs.
			for (int i = (int)Math.Round (float.Parse (w [1]) / Step); i > 0 && !Engine.quit; i--)
				Engine.Frame (Step);
			break;
		case "key":
			// Engine clears the key after Update, so exactly this one frame sees it.
			Engine.Press (w [1]);
			Engine.Frame (Step);
			break;
		case "tap":
			// The tap lasts one OnGUI pass, then Engine drops it.
			Engine.Tap (float.Parse (w [1]), float.Parse (w [2]));
			Engine.Frame (Step);
			break;
		case "click":
			// Clicking runs no frame, so a load the button asks for is applied only by the next
			// wait, key or tap. A disabled or non-interactable button is ignored without a
			// message.
			var button = GameObject.Find (w [1])?.GetComponent<Button> ();
			if (button == null)
				Console.WriteLine ("no active button " + w [1]);
			else if (button.enabled && button.interactable)
				button.onClick ();
			break;
		case "call":
			Call (w [1], w.Skip (2).Select (a => int.TryParse (a, out int n) ? (object)n : a).ToArray ());
			break;
		case "hit":
			// The empty Collision goes to every component of the object, and no frame follows.
			var o = GameObject.Find (w [1]);
			if (o == null)
				Console.WriteLine ("no active object " + w [1]);
			else
				o.SendMessage ("OnCollisionEnter", new Collision ());
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("unknown command: " + line);
			break;
		}
	}

	/// <summary>Calls TYPE.METHOD, static or on the scene's instance, as a wired button would.</summary>
	static void Call (string name, object[] args)
	{
		var parts = name.Split ('.');
		// parts[0] is the type and parts.Last() the method, so only a type with no namespace
		// resolves. The search covers only the assembly holding ADManager.
		var type = typeof(ADManager).Assembly.GetType (parts [0]);
		var method = type?.GetMethod (parts.Last (), BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
		var target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour> ().FirstOrDefault (b => b.GetType () == type);
		if (method == null)
			Console.WriteLine ("unknown method " + name);
		else if (!method.IsStatic && target == null)
			Console.WriteLine ("no " + type + " in this scene");
		else
			method.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
	}

	static void Show ()
	{
		// Prefs print in key order, since Engine keeps them in a SortedDictionary, and Drawn
		// covers only the last OnGUI pass.
		Console.WriteLine ($"scene {Application.loadedLevel} {Application.loadedLevelName}, timeScale {Time.timeScale}");
		foreach (var o in Engine.Objects.Where (o => o.activeSelf)) {
			var text = o.GetComponent<Text> ();
			var button = o.GetComponent<Button> ();
			var body = o.GetComponent<Rigidbody> ();
			Console.WriteLine ($"  {o.name} [{o.tag}]" + (text == null ? "" : $" text '{text.text}'")
				+ (button == null ? "" : $" enabled {button.enabled}, interactable {button.interactable}")
				+ (body == null ? "" : $" kinematic {body.isKinematic}"));
		}
		foreach (var d in Engine.Drawn)
			Console.WriteLine ("  drawn " + d);
		Console.WriteLine ("  prefs " + string.Join (", ", Engine.Prefs.Select (p => p.Key + "=" + p.Value)));
	}

	static GameObject Make (string name, string tag = "Untagged") => new GameObject (name) { tag = tag };

	static void Loading ()
	{
		Make ("LoadingHandler").AddComponent<LoadingHandler> ();
		// The name ADManager hands AppLovin as its event listener.
		Make ("ApplovinRewarded").AddComponent<ADManager> ();
		// This builder makes a new Music object on every load of scene 0. The tests find it by its
		// SM tag and expect only one to remain.
		var music = Make ("Music", "SM");
		music.AddComponent<AudioSource> ();
		music.AddComponent<MusicController> ();
	}

	static void Menu ()
	{
		var menu = Make ("StartScene").AddComponent<StartScene> ();
		menu.exitWin = Make ("exitWin");
		menu.exitWin.SetActive (false);
		menu.buttons = Make ("buttons");
	}

	static void Garage ()
	{
		var tractor = Make ("Tractor").AddComponent<TractarSelection> ();
		tractor.MOVEMENT_DISTANCE = 25;
		tractor.MOVEMENT_TIME = 0.5f;
		// The skin holds styles named style0 to style26, so a draw with customStyles[i] shows as
		// "style" + i in Engine.Drawn, which the garage tests match.
		tractor.menu = new GUISkin { customStyles = Enumerable.Range (0, 27).Select (i => new GUIStyle { name = "style" + i }).ToArray () };
	}

	static void LevelMenu ()
	{
		var menu = Make ("LevelController").AddComponent<LevelController> ();
		Make ("Loading");
		for (int n = 1; n <= 15; n++) {
			// Each pass gets a fresh copy because the for variable is shared; capturing n would
			// make every button load 16.
			int level = n;
			var button = Make ("" + n).AddComponent<Button> ();
			// Only level 1 starts unlocked. A click on a locked button does nothing, since Do
			// skips buttons that are not interactable.
			button.interactable = n == 1;
			button.onClick = () => menu.loadLevel (level);
		}
	}

	static void Level ()
	{
		var state = Make ("PauseState").AddComponent<PauseState> ();
		foreach (var name in new[] { "Coins", "CurrentScore", "TimerTxt" })
			Make (name).AddComponent<Text> ();
		Make ("Player", "Player").AddComponent<Rigidbody> ();
		foreach (var name in new[] { "BG", "Paused", "Failed", "Successed" })
			Make (name);
		Make ("Frame", "GUIContents").AddComponent<Image> ();
		Make ("Pause", "GUIContents").AddComponent<Button> ().onClick = state.Pause;
		Make ("Shadow", "GUIContents").AddComponent<Shadow> ();
		var spot = Make ("Parked");
		spot.AddComponent<AudioSource> ();
		spot.AddComponent<Parked> ().parked = new AudioClip { name = "parked" };
		Make ("Box").AddComponent<hit_ground> ();
	}
}
