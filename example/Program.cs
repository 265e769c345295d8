// The host for src/movement.cs on the engine's stand-in: the scene, the player's commands and the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public static class Program {
	public static movement m;
	/// <summary>
	/// Maps each button's name to the screen point it was placed at, so the "down" and "up"
	/// commands can press a button by name.
	/// </summary>
	static Dictionary<string, Vector3> spots = new();
	static GameObject Obj(string n, Vector3 p = default, bool live = true) { var g = new GameObject(n, live); g.transform.position = p; return g; }
	static GameObject Button(string n, float y) {
		// The button sits at the world point the camera maps its screen point to, and that same
		// point is stored under its name. For pause at (400, 760): (400 - 240, 760 - 400) * 10 /
		// 800 = (2, 4.5) from the camera.
		var g = Obj(n, Camera.main.ScreenPointToRay(spots[n] = new(400, y, 0)).origin);
		// Physics.Raycast finds this button when the click point lies within 0.5 across and 0.3 up
		// or down of it.
		g.AddComponent<Collider>().size = new(1, 0.6f, 1);
		return g;
	}
	// The level's scene as the editor holds it.
	public static movement Scene(int level) {
		// Drops the previous scene's objects and repeating invokes, and clears any pending level
		// request so Frame keeps returning true.
		Loop.Clear();
		Application.requested = null;
		PlayerPrefs.SetInt("Level", Application.loadedLevel = level);
		Camera.main = Obj("camera").AddComponent<Camera>();
		var car = Obj("boat");
		car.AddComponent<Collider2D>().size = new(0.5f, 1);
		var m = car.AddComponent<movement>();
		// Every public Sprite or AudioClip field of movement gets a fresh object named after the
		// field, so sounds log as "sound: <field>" and sprite names can be checked by field name.
		foreach (var f in typeof(movement).GetFields().Where(f => f.FieldType.Name is "Sprite" or "AudioClip")) {
			var o = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
			o.name = f.Name;
			f.SetValue(m, o);
		}
		m.car = car;
		// The road and the five prefabs are not live, so they never update or collide themselves;
		// they only serve as templates for Instantiate, whose copies are live.
		m.road = Obj("road", live: false);
		foreach (var n in new[] { "enemyBoat", "stone", "wood", "coin", "star" }) {
			var g = Obj(n, live: false);
			var c = g.AddComponent<Collider2D>();
			c.size = new(0.5f, 0.5f);
			// Coin and star are triggers tagged "coins"; enemyBoat, stone and wood are solid and
			// tagged "eanimy".
			c.isTrigger = n == "coin" || n == "star";
			g.tag = c.isTrigger ? "coins" : "eanimy";
			// Each template goes into the movement field whose name matches the object's name.
			typeof(movement).GetField(n).SetValue(m, g);
		}
		m.btnpause = Button("pause", 760);
		m.btnresume = Button("resume", 600);
		m.btnmenu = Button("menu", 500);
		m.btnexit = Button("exit", 400);
		m.btnrestart = Button("restart", 300);
		m.buttonrace = Button("race", 60);
		m.buttonrace.AddComponent<SpriteRenderer>().sprite = m.raceSpriteUnpressed;
		m.level_name = Obj("title", new(0, 2, 0));
		m.level_name.AddComponent<SpriteRenderer>().sprite = new() { name = "title" };
		m.scoreTxt = Obj("score").AddComponent<GUIText>();
		m.coinstext = Obj("coins").AddComponent<GUIText>();
		m.targetPosition = Obj("target");
		m.total_kill = 5;
		m.hstart = m.cboat_Start = 2;
		m.hend = m.cboat_End = 4;
		return m;
	}
	// One frame; a restart builds the scene anew. False once another level is asked for.
	static bool Frame() {
		Loop.Frame(1 / 30f);
		// A request for the current level's number is a restart: the scene is rebuilt and the
		// request cleared, so play goes on instead of ending.
		if (Application.requested == "" + Application.loadedLevel) m = Scene(Application.loadedLevel);
		return Application.requested == null;
	}
	public static string Command(string s) {
		// The extra space makes w[1] exist even with no argument, where it is "".
		var w = (s + " ").Split(' ');
		if (w[0] == "tilt") Input.acceleration.x = float.Parse(w[1]);
		// "key" alone releases the key; "key left" parses case-insensitively to LeftArrow and
		// counts as both held and newly pressed this frame.
		if (w[0] == "key") Input.key = Input.keyDown = w[1] == "" ? null : Enum.Parse<KeyCode>(w[1] + "Arrow", true);
		if (w[0] == "down" || w[0] == "up") {
			// An unknown name clicks (20, 400), which maps to (-2.75, 0) in the world, away from
			// every button.
			Input.mousePosition = spots.TryGetValue(w[1], out var p) ? p : new(20, 400, 0);
			Input.mouseDown = w[0] == "down";
			Input.mouseUp = !Input.mouseDown;
			Frame();
		}
		// Runs the number of seconds times 30 frames, stopping early once another level is
		// requested.
		if (w[0] == "wait") for (int i = 0; i < float.Parse(w[1]) * 30 && Frame(); i++) ;
		var c = m.car.transform.position;
		var b = Loop.objs.Where(g => spots.ContainsKey(g.name) && g.activeSelf).Select(g => g.name);
		// Lists up to five collider objects lower than one unit below the boat or anywhere ahead
		// of it, nearest first.
		var ahead = Loop.objs.Where(g => g != m.car && g.GetComponent<Collider2D>() != null).Select(g => (g.name, p: g.transform.position)).Where(g => g.p.y > c.y - 1).OrderBy(g => g.p.y).Take(5);
		var title = Loop.objs.Contains(m.level_name) ? m.level_name.GetComponent<SpriteRenderer>().sprite.name : "gone";
		return $"t={Time.time:0.0} boat=({c.x:0.00},{c.y:0.00}) speedpref={PlayerPrefs.GetFloat("speedpref")} {m.scoreTxt.text} {m.coinstext.text} timescale={Time.timeScale}"
			+ $" buttons={string.Join(",", b)} race={m.buttonrace.GetComponent<SpriteRenderer>().sprite.name} title={title} ahead:{string.Concat(ahead.Select(g => $" {g.name}({g.p.x:0.0},{g.p.y:0.0})"))}";
	}
	public static void Main(string[] args) {
		m = Scene(args.Length > 0 ? int.Parse(args[0]) : 1);
		// The first "wait 0.01" runs one frame, so Start has run before the first status line.
		// Reading stops at end of input or once a level is requested.
		for (string s = "wait 0.01"; Application.requested == null && s != null; s = Console.ReadLine()) Console.WriteLine(Command(s.Trim()));
		if (Application.requested != null) Console.WriteLine($"level {Application.requested}, GameOver {PlayerPrefs.GetString("GameOver")}");
	}
}
