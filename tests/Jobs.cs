/*
 * Tests drive movement through Program.Scene and Program.Command, then read positions from
 * Loop.objs and results from PlayerPrefs, Time and Application. Play resets the static input and
 * time state that earlier tests may have changed, builds a level and runs 0.1 seconds so Start and
 * the first updates have run. Console output goes into log, so the sounds movement plays can be
 * asserted as text. Put clones a template onto the boat so the next frames report a contact.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.PlayerPrefs;
using static Xunit.Assert;
public class Jobs {
	System.IO.StringWriter log = new();
	movement m;
	Vector3 boat => m.car.transform.position;
	GameObject[] menu => new[] { m.btnmenu, m.btnresume, m.btnexit, m.btnrestart };
	void Play(int level = 3) {
		Console.SetOut(log);
		(Time.timeScale, Input.key, Input.acceleration) = (1, null, default);
		SetString("GameOver", "");
		// Program.m is set too, because Command reads the boat and HUD from it.
		m = Program.m = Program.Scene(level);
		Run("wait 0.1");
	}
	void Run(string s) => Program.Command(s);
	/// <summary>
	/// ElementAt throws when fewer than i + 1 such objects exist, so At("wood", 1) alone asserts
	/// that a second one has spawned.
	/// </summary>
	Vector3 At(string n, int i = 0) => Loop.objs.Where(g => g.name == n).ElementAt(i).transform.position;
	GameObject Put(GameObject o, string tag = null, bool trigger = true) {
		var g = (GameObject)GameObject.Instantiate(o, boat, Quaternion.identity);
		g.tag = tag ?? g.tag;
		// The &= can only clear the trigger flag: passing false turns a coin copy into a solid
		// object, while true leaves the template's flag.
		g.GetComponent<Collider2D>().isTrigger &= trigger;
		Run("wait 0.04");
		return g;
	}

	[Theory, InlineData(3, "L3"), InlineData(0, "title")]
	public void Start_sets_up_the_level(int level, string title) {
		Play(level);
		Equal((SleepTimeout.NeverSleep, AudioRolloffMode.Linear, title), (Screen.sleepTimeout, m.audio.rolloffMode, m.level_name.GetComponent<SpriteRenderer>().sprite.name));
		All(menu, b => False(b.activeSelf));
		Equal(new[] { 1.5f, 0, 5, 5 }, new[] { GetFloat("speedpref"), GetInt("newscore"), GetInt("coins"), GetInt("totalkill") });
		Run("wait 1");
		DoesNotContain(m.level_name, Loop.objs);
	}
	[Theory, InlineData(0.1f, 1.5f), InlineData(1, 1.6f), InlineData(-1, -1.6f)]
	public void Boat_runs_and_steers_within_the_clamp(float tilt, float x) {
		Play();
		// Expects the boat to climb 1.5 in one second, matching the speedpref of 1.5 set at Start;
		// across, a small tilt reaches 1.5 and larger tilts stop at ±1.6.
		var y = boat.y + 1.5f;
		Run("tilt " + tilt);
		Run("wait 1");
		Equal((x, y), (MathF.Round(boat.x, 2), MathF.Round(boat.y, 2)));
	}
	[Fact]
	public void Arrow_keys_move_the_boat() {
		Play();
		Run("key left");
		Run("wait 1");
		Equal(-1.5f, boat.x, 2);
	}
	[Fact]
	public void Hud_shows_score_and_coins() {
		Play();
		SetInt("newscore", 77);
		Run("wait 0.04");
		Equal("$77 collect: 5", m.scoreTxt.text + " " + m.coinstext.text);
	}
	[Fact]
	public void Pause_stops_play_and_resume_goes_on() {
		Play();
		Run("down pause");
		Contains("sound: clicked", log.ToString());
		Equal(0, Time.timeScale);
		All(menu, b => True(b.activeSelf));
		var (p, n) = (boat, Loop.objs.Count);
		Run("wait 5");
		Equal((p, n), (boat, Loop.objs.Count));
		Run("down resume");
		Equal(1, Time.timeScale);
		All(menu, b => False(b.activeSelf));
	}
	[Theory, InlineData("menu"), InlineData("exit"), InlineData("restart")]
	public void Menu_exit_and_restart_load_their_level(string b) {
		Play();
		Run("down pause");
		Run("down " + b);
		// Menu and exit both request "menu"; restart names the current level, which Frame turns
		// into a rebuilt scene, so no request remains and Program.m is a new movement.
		Equal((1f, b == "restart" ? null : "menu", b == "restart"), (Time.timeScale, Application.requested, Program.m != m));
	}
	[Fact]
	public void Race_button_boosts_and_release_restores_but_not_off_colliders() {
		Play();
		var race = m.buttonrace.GetComponent<SpriteRenderer>();
		Run("down nothing");
		DoesNotContain("sound", log.ToString());
		Run("down race");
		// Pressing race stores the boat's y in carpospref; a second press with release over
		// nothing leaves -3.5, and release over any button restores 1.5 and puts the boat back at
		// y 0.
		Equal((6.5f, boat.y, "raceSpritePressed"), (GetFloat("speedpref"), GetFloat("carpospref"), race.sprite.name));
		Run("down race");
		Run("up nothing");
		Equal(-3.5f, GetFloat("speedpref"));
		Run("up pause");
		Equal((1.5f, 0f, "raceSpriteUnpressed"), (GetFloat("speedpref"), boat.y, race.sprite.name));
	}
	[Fact]
	public void Road_pieces_follow_the_boat() {
		Play();
		m.car.transform.position = new(0, 15, 0);
		Run("wait 0.04");
		// With the boat at y 15, the two road pieces are expected at 0 and 21.6 and trgtpos at 30.
		Equal((0f, 21.6f, 30f), (At("road").y, At("road", 1).y, m.trgtpos));
	}
	[Fact]
	public void Obstacles_spawn_ahead() {
		Play();
		Run("wait 2");
		InRange(At("enemyBoat").y - boat.y, 19.8f, 30);
		InRange(At("stone").y - boat.y, 39.8f, 60);
		InRange(At("wood").y - boat.y, 79.8f, 80);
		InRange(At("enemyBoat").x, -1.8f, 1.6f);
		Equal(At("stone").x, At("wood").x);
		Run("wait 4");
		At("wood", 1);
	}
	[Fact]
	public void Coins_and_stars_spawn_ahead() {
		Play();
		Run("wait 2");
		InRange(At("coin").y - boat.y, 9.8f, 20);
		InRange(At("star").y - boat.y, 19.8f, 25);
		Equal(At("coin").x, At("star").x);
		Run("wait 4");
		At("star", 1);
	}
	[Fact]
	public void Coins_score_and_complete_the_level_but_other_triggers_do_nothing() {
		Play();
		// Two coins then finish the level; the first copy is tagged star and is expected to change
		// nothing.
		m.total_kill = 2;
		Put(m.coin, "star");
		Equal((2, 0), (m.total_kill, GetInt("newscore")));
		var c = Put(m.coin);
		Contains("sound: Boat_Hit_Sound", log.ToString());
		InRange(GetInt("newscore"), 50, 99);
		// One coin lowers total_kill to 1 and adds a coin without ending the level; the coin is
		// destroyed after a delay shorter than the following 0.2 s wait.
		Equal((1, 1, null), (m.total_kill, GetInt("coins"), Application.requested));
		Contains(c, Loop.objs);
		Run("wait 0.2");
		DoesNotContain(c, Loop.objs);
		Put(m.star);
		Equal(("Game Over", "LevelComplete"), (Application.requested, GetString("GameOver")));
	}
	[Fact]
	public void Crash_on_eanimy_alone_ends_the_level() {
		Play();
		// A solid copy not tagged "eanimy" must not end the level.
		Put(m.coin, "star", false);
		Equal((null, ""), (Application.requested, GetString("GameOver")));
		Put(m.stone);
		// The Boat_Hit_Sound source is stopped before the blast plays.
		Contains("sound: stop\nsound: Blast", log.ToString());
		Equal(("Game Over", "Crash"), (Application.requested, GetString("GameOver")));
	}
}
