// The start: does the engine's part. Builds the scene as the editor would have saved it, then
// takes typed commands, one a line (see README).
using System;
using System.Globalization;
using UnityEngine;

public static class Example
{
	public static void Main (string[] args)
	{
		// Width and height come from the arguments only when there are exactly two; any other
		// count gives 640 by 960, and a non-numeric argument makes int.Parse throw.
		Build (args.Length == 2 ? int.Parse (args [0]) : 640, args.Length == 2 ? int.Parse (args [1]) : 960);
		string line;
		// ReadLine gives null at the end of input, and that is the only way out of the loop.
		while ((line = Console.ReadLine ()) != null) {
			Command (line);
		}
	}

	static GameObject Make (string name, GameObject parent, bool active = true)
	{
		GameObject g = new GameObject (name);
		// The parent is set before any component is added: the parent setter refreshes activity,
		// so under an inactive root the new object is not live and later AddComponent calls send
		// no Awake.
		g.transform.parent = parent.transform;
		g.SetActive (active);
		return g;
	}

	static tk2dUIItem Button (string name, GameObject parent)
	{
		return Make (name, parent).AddComponent<tk2dUIItem> ();
	}

	static tk2dTextMesh Text (string name, GameObject parent, string text)
	{
		tk2dTextMesh mesh = Make (name, parent).AddComponent<tk2dTextMesh> ();
		mesh.text = text;
		// The Renderer is what the show command reports as hidden once it is disabled.
		mesh.gameObject.AddComponent<Renderer> ();
		return mesh;
	}

	// The scene is built under an inactive root, every public field set, then the root is
	// activated so that each Awake sees its fields; then the first frame runs.
	public static void Build (int width, int height)
	{
		// With invariant culture, wait parses 0.5 and numbers such as breakForce print with a dot
		// on every machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		GameObject root = new GameObject ("Scene");
		root.SetActive (false);
		// Prefabs sit under this separate inactive root: Resources.Load finds them by child name,
		// and only their clones ever wake.
		GameObject res = new GameObject ("Resources");
		res.SetActive (false);

		GameObject cam = Make ("Camera", root);
		Camera camera = cam.AddComponent<Camera> ();
		camera.pixelWidth = width;
		camera.pixelHeight = height;
		// The override is left at its default mode; tk2dCamera.Describe reads element 0, so the
		// array needs at least one entry.
		cam.AddComponent<tk2dCamera> ().resolutionOverride = new [] { new tk2dCameraResolutionOverride () };
		cam.AddComponent<CameraController> ();
		cam.AddComponent<MyCameraFad> ();

		Test2 sound = Make ("Test2", root).AddComponent<Test2> ();
		sound.Music_Source = sound.gameObject.AddComponent<AudioSource> ();
		sound.Sound_Source = sound.gameObject.AddComponent<AudioSource> ();
		// Every public AudioClip field of Test2 gets a clip named after the field, so playing the
		// Click field prints "play Click".
		foreach (var f in typeof(Test2).GetFields ()) {
			if (f.FieldType == typeof(AudioClip)) {
				f.SetValue (sound, new AudioClip { name = f.Name });
			}
		}
		Make ("ShareController", root).AddComponent<ShareController> ();

		GameControler game = Make ("GameControler", root).AddComponent<GameControler> ();
		game.StartLevel = Make ("StartLevel", root);
		game.StartButton = Button ("StartButton", game.StartLevel);
		game.IntrodunctionButton = Button ("IntrodunctionButton", game.StartLevel);
		game.MusicButton = Button ("MusicButton", game.StartLevel);
		game.rode_music = Make ("rode_music", game.StartLevel);
		game._Introduction = Make ("_Introduction", root, false);
		game.Mouse_Concrol = Make ("Mouse_Concrol", root, false);
		// The tag and a Collider let the hit command use this object as its second word.
		game.Mouse_Concrol.tag = "_mouse";
		game.Mouse_Concrol.AddComponent<Collider> ();

		LevelChose chose = Make ("Level_Chose", root, false).AddComponent<LevelChose> ();
		game.Level_Chose = chose.gameObject;
		chose.Share_Btn = Button ("Share_Btn", chose.gameObject);
		chose.Button_Prefab = Make ("Button_Prefab", res);
		chose.Button_Prefab.AddComponent<tk2dUIItem> ();
		My_ButonClick buttonClick = chose.Button_Prefab.AddComponent<My_ButonClick> ();
		Text ("text", chose.Button_Prefab, "");
		tk2dSprite icon = Make ("icon", chose.Button_Prefab).AddComponent<tk2dSprite> ();
		// tk2dSprite.Describe prints the name at spriteId, so spriteId has to stay 0 or 1.
		icon.Collection = new tk2dSpriteCollectionData { spriteNames = new [] { "未过关标识", "黄色关卡第二帧" } };
		Make ("levelstar", chose.Button_Prefab).AddComponent<tk2dClippedSprite> ().ClipRect = new Rect (0, 0, 1, 1);

		Level_Back hud = Make ("Level_Back", root, false).AddComponent<Level_Back> ();
		// The HUD lies outside the prefab's hierarchy, so Instantiate leaves this reference as it
		// is in every cloned button.
		buttonClick.Level_Back = hud.gameObject;
		hud.Level_Chose = chose.gameObject;
		hud.Button_restart = Button ("Button_restart", hud.gameObject);
		hud.Button_BackToMenu = Button ("Button_BackToMenu", hud.gameObject);
		hud.Button_Music = Button ("Button_Music", hud.gameObject);
		hud.level_text = Text ("level_text", hud.gameObject, "");
		hud.score_text = Text ("score_text", hud.gameObject, "");
		hud.rode_music = Make ("rode_music", hud.gameObject);

		GameOverControler over = Make ("_GameOver", root, false).AddComponent<GameOverControler> ();
		game._GameOver = over.game_over = over.gameObject;
		over.starPrefab = Make ("starPrefab", res);
		over.Level_Back = hud.gameObject;
		over.Mouse_Control = game.Mouse_Concrol;
		over.Level_Chose = chose.gameObject;
		over.GameStart__ = game.StartLevel;
		over.gameOver1 = Make ("gameOver1", over.gameObject);
		over.gameOver1.transform.localPosition = new Vector3 (0, 8, 0);
		over.gameOver2 = Make ("gameOver2", over.gameObject);
		over.gameOver2.transform.localPosition = new Vector3 (-1.6f, -8, 0);
		over.Star_M_1 = Make ("Star_M_1", over.gameObject, false);
		over.Star_M_2 = Make ("Star_M_2", over.gameObject, false);
		over.Star_M_3 = Make ("Star_M_3", over.gameObject, false);
		over.score = Text ("score", over.gameObject, "--");
		over.totalScore = Text ("totalScore", over.gameObject, "--");
		// Each button sends a message built from its name, e.g. Replay sends Button_Replay_Click;
		// a panel without that method ignores it.
		foreach (string name in new [] { "ReturnToMenu", "Replay", "NextLevel", "Cup" }) {
			tk2dUIItem item = Button (name, over.gameObject);
			item.sendMessageTarget = over.gameObject;
			item.SendMessageOnClickMethodName = "Button_" + name + "_Click";
		}

		// Levels 1 to 24 are prefabs named Level_1 to Level_24, each with the same five children;
		// their clones are named with "(Clone)" appended.
		for (int i = 1; i <= 24; i++) {
			GameObject level = Make ("Level_" + i, res);
			Make ("Character", level).AddComponent<CharacterControl> ();
			GameObject candy = Make ("Candy", level);
			candy.tag = "candy";
			candy.AddComponent<Collider> ();
			candy.AddComponent<Rigidbody> ();
			candy.AddComponent<FixedJoint> ();
			// The rope's White points at this candy; Instantiate redirects it to the cloned candy
			// because both lie in the same hierarchy.
			Make ("Rope", level).AddComponent<TriggerControl> ().White = candy;
			Make ("Paddle", level).AddComponent<Wave_Rod> ();
			Make ("Paddle1", level).AddComponent<Wave_Rod1> ();
		}

		// Objects made with active false, and everything under Resources, stay asleep here.
		root.SetActive (true);
		// This first frame sends Start to each live behaviour, e.g. Test2 starting the menu music,
		// then one Update.
		Engine.Frame ();
	}

	// One command; a wrong name or command prints one line. Each command but wait is followed by
	// a frame.
	public static void Command (string line)
	{
		// Empty words are dropped, so extra spaces do no harm; an empty line has no words and ends
		// as an unknown command.
		string[] w = line.Split (new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float seconds;
		// Frames of 1/64 s run until game time reaches the target, so wait 0.5 is 32 frames and
		// wait 0.05 rounds up to 4.
		if (w.Length == 2 && w [0] == "wait" && float.TryParse (w [1], out seconds)) {
			Engine.Advance (seconds);
			return;
		}
		if (w.Length == 1 && w [0] == "show") {
			foreach (GameObject g in Engine.Objects ()) {
				Show (g);
			}
			return;
		}
		// Find searches only active objects, so a hidden object is reported just like an unknown
		// name.
		GameObject target = w.Length > 1 ? GameObject.Find (w [1]) : null;
		GameObject other = w.Length > 2 ? GameObject.Find (w [2]) : null;
		tk2dUIItem button = target == null ? null : target.GetComponent<tk2dUIItem> ();
		Collider collider = other == null ? null : other.GetComponent<Collider> ();
		// && binds before ||, so a missing target is reported for any command, and for hit a
		// missing second object too; e.g. hit Rope Candy with the candy hidden prints no active
		// object Candy.
		if (w.Length > 1 && target == null || w.Length == 3 && w [0] == "hit" && other == null) {
			Console.WriteLine ("no active object " + (target == null ? w [1] : w [2]));
		} else if (w.Length == 2 && w [0] == "show") {
			foreach (GameObject g in Engine.Tree (target.transform)) {
				Show (g);
			}
		} else if (w.Length == 2 && w [0] == "click" && button != null) {
			// Reached only when the target has a tk2dUIItem; otherwise the line ends as an unknown
			// command.
			button.Click ();
			Engine.Frame ();
		} else if (w.Length == 3 && w [0] == "hit" && collider != null) {
			Rigidbody body = other.GetComponent<Rigidbody> ();
			// The target hears OnTriggerEnter with the other's Collider, and also OnCollisionEnter
			// when the other has a Rigidbody, as the candy does.
			target.SendMessage ("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
			if (body != null) {
				target.SendMessage ("OnCollisionEnter", new Collision { rigidbody = body }, SendMessageOptions.DontRequireReceiver);
			}
			Engine.Frame ();
		} else if (w.Length == 3 && w [0] == "call") {
			// SendMessage keeps its default RequireReceiver here, so a method that no behaviour
			// has prints a no-receiver line.
			target.SendMessage (w [2]);
			Engine.Frame ();
		} else {
			Console.WriteLine ("unknown command: " + line);
		}
	}

	/// <summary>
	/// Indents two spaces per ancestor, then prints the world position, local scale and z rotation,
	/// then the text of each component whose Describe is not null.
	/// </summary>
	static void Show (GameObject g)
	{
		string line = g.name;
		for (Transform t = g.transform.parent; t != null; t = t.parent) {
			line = "  " + line;
		}
		Transform tr = g.transform;
		line += " " + tr.position + " scale " + tr.localScale + " rot " + tr.eulerAngles.z;
		foreach (Component c in g.GetComponents<Component> ()) {
			string contents = c.Describe ();
			if (contents != null) {
				line += "; " + contents;
			}
		}
		Console.WriteLine (line);
	}
}
