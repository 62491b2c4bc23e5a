// The start: does the engine host's part for the game's scripts. It builds a scene's objects (blank art),
// attaches the scripts, runs frames of 0.02 s and reads typed commands; the game logic is all in src/.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program {
	/// <summary>
	/// Each frame advances this many seconds before Host.Frame scales it by Time.timeScale, so
	/// "wait 1" runs 50 frames.
	/// </summary>
	const float Step = 0.02f;
	/// <summary>
	/// Show prints each of these keys through PlayerPrefs.GetInt, so a key that was never set
	/// prints 0.
	/// </summary>
	static readonly string[] IntPrefs = { "GamePlayScore", "headshots", "EnemyCount", "TotalEarning", "Level", "UnlockedLevel",
		"TRWCount", "TRWCount2", "TRWCount3", "TRWCount4", "TRWCount5", "race", "shootnow", "zoomnotzoom", "ACU", "audio" };
	static Camera camera;
	static int slot;

	public static void Main() { Run(Console.In); }

	/// <summary>
	/// Reads one command per line until the reader ends. The first word picks the command and the
	/// rest is its argument. A blank line does nothing, and anything else that matches no branch,
	/// including a known word with a bad argument such as "wait x", is reported.
	/// </summary>
	public static void Run(TextReader input) {
		// Parsing in "wait" and the numbers Show prints then use a dot, whatever the machine's
		// culture.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Clears prefs, the level list, the clock and the time scale, so each call of Run starts
		// like a fresh program.
		Host.Reset();
		Host.Build = Build;
		Host.Load("Main Menu");
		for (string line; (line = input.ReadLine()) != null;) {
			// Splits off at most one word. For example, "pref Level 1" gives "pref" and "Level 1",
			// and pref below then holds "Level" and "1".
			var words = line.Trim().Split(' ', 2);
			var arg = words.Length > 1 ? words[1] : "";
			var pref = arg.Split(' ');
			if (words[0] == "level" && arg != "") {
				Host.Load(arg);
				Host.Frame(Step);
			} else if (words[0] == "wait" && float.TryParse(arg, out var seconds)) {
				// The frame count is seconds over Step, rounded: "wait 0.02" runs 1 frame, "wait
				// 1.1" runs 55, and zero or a negative number runs none.
				for (int i = 0; i < Math.Round(seconds / Step); i++) Host.Frame(Step);
			} else if (words[0] == "touch" && arg != "") {
				Touch(arg);
			} else if (words[0] == "hit" && arg != "") {
				Hit(arg);
			} else if (words[0] == "pref" && pref.Length == 2 && int.TryParse(pref[1], out var value)) {
				PlayerPrefs.SetInt(pref[0], value);
			} else if (words[0] == "key" && Enum.TryParse(arg, out KeyCode key)) {
				// The key counts as held for exactly one frame and is released before the next
				// command.
				Host.Keys.Add(key);
				Host.Frame(Step);
				Host.Keys.Clear();
			} else if (words[0] == "show") {
				Show();
			} else if (words[0] != "") {
				Console.WriteLine("unknown or malformed command: " + line);
			}
		}
	}

	/// <summary>Presses the touch on the object's place on screen for one frame and releases it in the next; tells a dimmed sprite.</summary>
	static void Touch(string name) {
		// Find skips inactive objects, so a button inside a hidden panel is reported as not on
		// screen.
		var target = GameObject.Find(name);
		if (target == null || camera == null) {
			Console.WriteLine("nothing named " + name + " on screen");
			return;
		}
		// Projects through the orthographic camera. With the camera Build makes and the 800 by 480
		// screen, one unit is 48 pixels, so a button at (-6, 3) lands at (112, 384).
		var at = camera.WorldToScreenPoint(target.transform.position);
		// Began is seen in one frame and Ended in the next. Clearing after each frame keeps either
		// phase from repeating.
		foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Ended }) {
			Host.Touches.Add(new Touch { position = new Vector2(at.x, at.y), phase = phase });
			Host.Frame(Step);
			Host.Touches.Clear();
			var sprite = target.GetComponent<SpriteRenderer>();
			// Alpha is read after each frame and printed only when below 1, so a dimming done on
			// Began shows up in the output.
			if (sprite != null && sprite.color.a < 1) Console.WriteLine(name + " " + phase + ": alpha " + sprite.color.a);
		}
	}

	/// <summary>A projectile 100 units from the player, facing it, flies one frame and then strikes.</summary>
	static void Hit(string tag) {
		var player = GameObject.FindWithTag("Player");
		if (player == null) {
			Console.WriteLine("no player here");
			return;
		}
		var shot = new GameObject("projectile") { tag = tag };
		// The shot starts 100 units along negative x from the player. Euler(0, 90, 0) turns
		// forward from (0, 0, 1) to (1, 0, 0), so the shot faces the player.
		shot.transform.position = player.transform.position + new Vector3(-100, 0, 0);
		shot.transform.rotation = Quaternion.Euler(0, 90, 0);
		shot.AddComponent<enemyBullet>();
		var from = shot.transform.position;
		Host.Frame(Step);
		Console.WriteLine(tag + " moved " + Length(shot.transform.position - from).ToString("0.##") + ", "
			+ Length(player.transform.position - shot.transform.position).ToString("0.##") + " from the player");
		// The hit is sent as a message to every script on the shot, whatever distance is left,
		// with the player's collider as the other party.
		shot.SendMessage("OnCollisionEnter", new Collision(player.GetComponent<Collider>()));
	}

	static float Length(Vector3 v) { return MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z); }

	/// <summary>
	/// Prints one snapshot for the tests to parse. Each FindObjectsOfType here sees only objects
	/// active in the hierarchy, so "active:" names exactly those objects through their Transforms.
	/// </summary>
	static void Show() {
		Console.WriteLine("texts: " + string.Join(", ", Object.FindObjectsOfType<TextMesh>().Select(t => t.name + " \"" + t.text + "\"")));
		Console.WriteLine("active: " + string.Join(", ", Object.FindObjectsOfType<Transform>().Select(t => t.name)));
		Console.WriteLine("health " + PlayerPrefs.GetFloat("health") + ", GameOver " + PlayerPrefs.GetString("GameOver")
			+ string.Concat(IntPrefs.Select(k => ", " + k + " " + PlayerPrefs.GetInt(k))));
		Console.WriteLine("timeScale " + Time.timeScale + ", sleepTimeout " + Screen.sleepTimeout + ", listener paused " + AudioListener.pause);
		foreach (var t in Object.FindObjectsOfType<touchrace>().Where(t => t.healthbar != null)) Console.WriteLine("bar " + t.healthbar.localScale.x);
		foreach (var e in Object.FindObjectsOfType<enemyai>()) Console.WriteLine("enemy transform " + e.mytransform?.name + ", target " + e.Target?.name);
		foreach (var f in Object.FindObjectsOfType<fanrotation>()) {
			var facing = f.transform.forward;
			// Gives the heading about the vertical axis in degrees from 0 to 360. Forward (1, 0,
			// 0) gives 90, and a negative angle such as -90 wraps to 270.
			Console.WriteLine("fan " + ((MathF.Atan2(facing.x, facing.z) * 180 / MathF.PI + 360) % 360).ToString("0.#"));
		}
	}

	static GameObject Make(string name, Transform parent = null, string tag = "Untagged", bool active = true) {
		var o = new GameObject(name) { tag = tag };
		o.transform.parent = parent;
		o.SetActive(active);
		return o;
	}

	/// <summary>A touchable sprite with a collider, each in its own place on screen.</summary>
	static GameObject Button(string name, Transform parent = null, string tag = "Untagged") {
		var o = Make(name, parent, tag);
		// Lays buttons out in rows of nine, 1.5 units apart, starting at (-6, 3). Slot 0 goes to
		// (-6, 3) and slot 10 to (-4.5, 1.5). The 1-unit boxes never overlap, so a touch's ray
		// meets only one button.
		o.transform.position = new Vector3(-6 + 1.5f * (slot % 9), 3 - 1.5f * (slot++ / 9), 0);
		o.AddComponent<BoxCollider>();
		o.AddComponent<SpriteRenderer>();
		return o;
	}

	static TextMesh Text(string name, Transform parent = null, bool active = true) {
		return Make(name, parent, active: active).AddComponent<TextMesh>();
	}

	static Transform Animated(string name, Transform parent = null, bool active = true) {
		var o = Make(name, parent, active: active);
		o.AddComponent<Animation>();
		return o.transform;
	}

	/// <summary>The objects the scripts' fields and lines reach; "Level Selection" has none here.</summary>
	static void Build(string level) {
		// These are reset first, so "Level Selection", which builds nothing, leaves no camera and
		// restarts the button grid.
		camera = null;
		slot = 0;
		if (level == "Level Selection") return;
		camera = Make("Main Camera").AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		var loading = Animated("loading", active: false);
		Animated("loadingIcon", loading);
		// The touchrace sits on the camera in the main menu and on its own HUD object elsewhere.
		// Its fields are set after the Awake that AddComponent runs, but before the Start of the
		// next frame.
		var game = (level == "Main Menu" ? camera.gameObject : Make("HUD")).AddComponent<touchrace>();
		game.Camra = camera;
		game.loading = loading;
		game.ads = Make("ads", active: false);
		game.pause = Make("pause", active: false);
		game.unpause = Make("unpause");
		if (level == "Main Menu") {
			foreach (var name in new[] { "play", "rate", "moreGames", "Volume" }) Button(name);
			return;
		}
		var hud = game.transform;
		game.gameObject.AddComponent<AudioSource>();
		game.adioCountDown = new AudioClip { name = "countdown" };
		game._CountDown = Text("countdown", active: false);
		game.back_ground = Make("background").transform;
		game.missionObjective = Text("objective");
		Button("shoot", hud, "shootButton");
		Button("zoom", hud, "zoomButton");
		Button("restart", hud, "restartButton");
		game.pausebutton = Button("pauseButton", hud).transform;
		Button("hint", hud, "race");
		game.healthbar = Make("healthbar", hud).transform;
		game.timeRemaining = Text("timeLeft", hud);
		game.deerLeft = Text("enemiesLeft", hud);
		game.totalDeer = Text("tally", hud);
		// Hides every child of the HUD made so far: the five buttons, the health bar and the three
		// texts.
		for (int i = 0; i < hud.childCount; i++) hud.GetChild(i).gameObject.SetActive(false);
		game.pauseDialog = Animated("pauseDialog", active: false);
		Button("menu", game.pauseDialog);
		Button("resume", game.pauseDialog);
		var over = game._GameOverUI = Make("gameOver", active: false);
		foreach (var name in new[] { "levelComplete", "timesUp", "wrongShot", "crashed" }) Make(name, over.transform, active: false);
		var score = Make("scorePanel", over.transform).transform;
		Animated("earningsLabel", Text("earnings", score).transform);
		Text("headshotsText", score);
		Text("totalText", score);
		Button("next", over.transform);
		var rate = Make("rateDialog", over.transform).transform;
		Button("rateus", rate);
		Button("later", rate);
		Make("levelCompleteMark", Make("completed", over.transform).transform, active: false);
		foreach (var name in new[] { "nexti", "restarti", "FB", "zmenu" }) Button(name, over.transform);
		var player = Make("player", tag: "Player");
		player.transform.position = new Vector3(0, -4, 0);
		player.AddComponent<BoxCollider>();
		Animated("blood");
		Make("enemy").AddComponent<enemyai>();
		Make("fan").AddComponent<fanrotation>();
	}
}
