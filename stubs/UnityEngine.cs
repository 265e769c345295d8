// Stand-in for the Unity engine (version 4 API): what src/movement.cs and example/ call, and the player loop.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using M = System.Math;
namespace UnityEngine {
public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static readonly Vector2 up = new(0, 1);
	public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
	public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}
public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static readonly Vector3 up = new(0, 1, 0), down = up * -1, right = new(1, 0, 0), left = right * -1;
	public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
}
public struct Quaternion { public static Quaternion identity; }
public class Object {
	public string name;
	/// <summary>
	/// Unlike Unity, which names the copy with a "(Clone)" suffix, this gives it the original's
	/// name; it also accepts only a GameObject, where Unity clones any Object.
	/// </summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var o = (GameObject)original;
		var g = new GameObject(o.name) { tag = o.tag };
		g.comps = o.comps.Select(c => c.Copy(g)).ToList();
		g.transform.position = position;
		return g;
	}
	public static void Destroy(Object obj, float t = 0) => Loop.dying.Add(((GameObject)obj, Time.time + t));
}
public class GameObject : Object {
	public string tag = "Untagged";
	public bool activeSelf = true;
	internal List<Component> comps = new();
	public GameObject(string name, bool live = true) { this.name = name; AddComponent<Transform>(); if (live) Loop.objs.Add(this); }
	public void SetActive(bool v) => activeSelf = v;
	public Transform transform => GetComponent<Transform>();
	public T GetComponent<T>() where T : Component => comps.OfType<T>().FirstOrDefault();
	public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; comps.Add(c); return c; }
}
public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public AudioSource audio => gameObject.GetComponent<AudioSource>();
	internal Component Copy(GameObject g) { var c = (Component)MemberwiseClone(); c.gameObject = g; return c; }
}
public class Transform : Component {
	public Vector3 position;
	public void Translate(Vector3 v) => position = position + v;
	public void Translate(float x, float y, float z) => Translate(new(x, y, z));
}
public class MonoBehaviour : Component {
	internal bool started;
	public static void print(object m) => Debug.Log(m);
	public void InvokeRepeating(string m, float time, float rate) => Loop.invokes.Add(new Invoke { b = this, m = m, at = Time.time + time, rate = rate });
	internal void Send(string m, params object[] a) => GetType().GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, a);
}
class Invoke { public MonoBehaviour b; public string m; public float at, rate; }
public static class Loop {
	public static List<GameObject> objs = new();
	internal static List<Invoke> invokes = new();
	internal static List<(GameObject g, float t)> dying = new();
	static HashSet<(MonoBehaviour, GameObject)> contacts = new();
	public static void Clear() { objs.Clear(); invokes.Clear(); }
	internal static List<GameObject> Live() => objs.Where(g => g.activeSelf).ToList();
	internal static bool Overlap(Vector3 p, Vector3 q, Vector3 s) => M.Abs(p.x - q.x) * 2 < s.x && M.Abs(p.y - q.y) * 2 < s.y;
	public static void Frame(float seconds) {
		Time.deltaTime = seconds * Time.timeScale;
		Time.time += Time.deltaTime;
		var bs = Live().SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
		foreach (var b in bs.Where(b => !b.started)) { b.started = true; b.Send("Start"); }
		foreach (var i in invokes.ToList()) if (Time.time >= i.at) {
			if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
			i.b.Send(i.m);
		}
		foreach (var b in bs) b.Send("Update");
		foreach (var b in bs) {
			var a = b.gameObject;
			var ca = a.GetComponent<Collider2D>();
			if (ca != null) foreach (var o in Live()) {
				var co = o.GetComponent<Collider2D>();
				if (o == a || co == null) continue;
				if (!Overlap(a.transform.position, o.transform.position, (Vector3)ca.size + co.size)) contacts.Remove((b, o));
				else if (contacts.Add((b, o))) {
					if (ca.isTrigger || co.isTrigger) b.Send("OnTriggerEnter2D", co);
					else b.Send("OnCollisionEnter2D", new Collision2D { gameObject = o });
				}
			}
		}
		foreach (var d in dying.ToList()) if (Time.time >= d.t) { objs.Remove(d.g); dying.Remove(d); }
		Input.mouseDown = Input.mouseUp = false;
		Input.keyDown = null;
	}
}
public static class Time { public static float deltaTime, time, timeScale = 1; }
public static class Screen { public static int sleepTimeout, width = 480, height = 800; }
public static class SleepTimeout { public const int NeverSleep = -1; }
public static class Debug { public static void Log(object m) => System.Console.WriteLine(m); }
public static class Random {
	static System.Random r = new();
	public static float Range(float min, float max) => min + (max - min) * r.Next(0x1000001) / 0x1000000;
	public static int Range(int min, int max) => r.Next(min, max);
	public static Vector3 insideUnitSphere { get { Vector3 v; do v = new(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.x * v.x + v.y * v.y + v.z * v.z > 1); return v; } }
}
public enum KeyCode { Escape, LeftArrow, RightArrow, UpArrow, DownArrow }
public static class Input {
	public static Vector3 acceleration, mousePosition;
	public static KeyCode? key, keyDown;
	public static bool mouseDown, mouseUp;
	public static bool GetKey(KeyCode k) => key == k;
	public static bool GetKeyDown(KeyCode k) => keyDown == k;
	/// <summary>
	/// The button argument is ignored, so any button index reports the one simulated mouse, unlike
	/// Unity, which tracks each button separately.
	/// </summary>
	public static bool GetMouseButtonDown(int b) => mouseDown;
	public static bool GetMouseButtonUp(int b) => mouseUp;
}
/// <summary>
/// Values live only in this dictionary for the process, unlike Unity, which saves them to disk
/// between runs.
/// </summary>
public static class PlayerPrefs {
	static Dictionary<string, object> d = new();
	static T Get<T>(string k, T e) => d.TryGetValue(k, out var v) && v is T t ? t : e;
	public static void SetInt(string k, int v) => d[k] = v;
	public static void SetFloat(string k, float v) => d[k] = v;
	public static void SetString(string k, string v) => d[k] = v;
	public static int GetInt(string k) => Get(k, 0);
	public static float GetFloat(string k) => Get(k, 0f);
	public static string GetString(string k) => Get(k, "");
}
public static class Application {
	public static string requested;
	public static int loadedLevel;
	/// <summary>
	/// Only records the request and loads nothing, unlike Unity, which replaces the scene; Program
	/// checks the field after each frame.
	/// </summary>
	public static void LoadLevel(string name) => requested = name;
	public static void LoadLevel(int index) => requested = "" + index;
}
public class AudioClip : Object { }
public enum AudioRolloffMode { Linear }
public class AudioSource : Component {
	public AudioRolloffMode rolloffMode;
	public void PlayOneShot(AudioClip c) => Debug.Log("sound: " + c.name);
	public void Stop() => Debug.Log("sound: stop");
}
public class Sprite : Object { }
public class SpriteRenderer : Component { public Sprite sprite; }
public class GUIText : Component { public string text; }
public struct Ray { public Vector3 origin; }
public struct RaycastHit { public Collider collider; }
public class Collider : Component { public Vector3 size; }
public class Collider2D : Component { public Vector2 size; public bool isTrigger; }
public class Collision2D { public GameObject gameObject; }
// An orthographic camera 10 units high.
public class Camera : Component {
	public static Camera main;
	public Ray ScreenPointToRay(Vector3 p) => new() { origin = transform.position + new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, 0) * (10f / Screen.height) };
}
public static class Physics {
	/// <summary>
	/// The ray's direction is ignored: the first live Collider whose box holds the origin is the
	/// hit, unlike Unity, which casts along the ray and returns the nearest hit.
	/// </summary>
	public static bool Raycast(Ray r, out RaycastHit hit) {
		hit = new() { collider = Loop.Live().Select(o => o.GetComponent<Collider>()).FirstOrDefault(c => c != null && Loop.Overlap(r.origin, c.transform.position, c.size)) };
		return hit.collider != null;
	}
}
}
