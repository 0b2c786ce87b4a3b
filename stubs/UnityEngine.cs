// Stand-in for the Unity engine (UnityEngine). Unity is not rebuilt here: this holds only what the
// scripts call, with the behaviour they rely on (../shared/DESIGN.md), and Engine, the host's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine {
	public class Object {
		internal bool dead;
		public virtual string name { get; set; }
		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) => a is null || a.dead ? b is null || b.dead : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static GameObject Instantiate(GameObject original) => Engine.Clone(original);
		/// <summary>
		/// Destroy acts at once here, sending OnDisable and OnDestroy and removing the object
		/// before the call returns, unlike Unity, which puts destruction off until the end of the
		/// current frame.
		/// </summary>
		public static void Destroy(Object o) {
			if (o is GameObject g) Engine.Kill(g);
			else if (o is Component c) Engine.Kill(c);
		}
		public static T[] FindObjectsOfType<T>() => Engine.Live().OfType<T>().ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken, live, started;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		internal object Send(string message) => Engine.Method(GetType(), message)?.Invoke(this, null);
	}

	public class Behaviour : Component {
		internal bool en = true;
		public bool enabled {
			get => en;
			set { if (en == value) return; en = value; if (awoken && gameObject.activeInHierarchy) Engine.Wake(this, value); }
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => Engine.Run(this, (IEnumerator)Send(methodName), methodName);
		public void StopCoroutine(string methodName) {
			foreach (var r in Engine.routines.Where(r => r.owner == this && r.name == methodName)) r.done = true;
			Engine.routines.RemoveAll(r => r.done);
		}
		/// <summary>
		/// print writes straight to the console here, unlike Unity, where it goes through
		/// Debug.Log.
		/// </summary>
		public static void print(object message) => Console.WriteLine(message);
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal int frame;
		internal float until;
		internal bool done;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal List<IDisposable> disposables = new List<IDisposable>();
		internal bool self = true, prefab;
		public Transform transform;
		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			// Every object gets a RectTransform here, unlike Unity, where an object made with new
			// GameObject gets a plain Transform.
			comps.Add(transform = new RectTransform { gameObject = this });
			Engine.roots.Add(this);
		}
		public bool activeSelf => self;
		public bool activeInHierarchy => self && !dead && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) {
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			Engine.Flip(this, was);
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			// Public lists and strings start empty, as Unity's serializer leaves them.
			foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (f.GetValue(c) == null && (f.FieldType == typeof(string) || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
					f.SetValue(c, f.FieldType == typeof(string) ? "" : Activator.CreateInstance(f.FieldType));
			comps.Add(c);
			if (activeInHierarchy) Engine.Wake(c, true);
			return c;
		}
		public T GetComponent<T>() => comps.Where(c => !c.dead).OfType<T>().FirstOrDefault();
		/// <summary>
		/// Children are searched whether or not they are active, unlike Unity's
		/// GetComponentInChildren, which by default finds components only on active objects.
		/// </summary>
		public T GetComponentInChildren<T>() => new[] { GetComponent<T>() }.Concat(transform.children.Select(t => t.gameObject.GetComponentInChildren<T>())).FirstOrDefault(c => c != null);
	}

	public class Transform : Component {
		Transform p;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
		public Vector3 position {
			// World position only adds the parent's position, and rotation and localScale play no
			// part, unlike Unity, which maps through the parent's full transform.
			get => p == null ? localPosition : p.position + localPosition;
			set => localPosition = p == null ? value : value - p.position;
		}
		public Transform parent {
			get => p;
			// Reparenting keeps localPosition, so the world position shifts to follow the new
			// parent, unlike Unity's parent setter, which keeps the world position.
			set {
				bool was = gameObject.activeInHierarchy;
				if (p == null) Engine.roots.Remove(gameObject); else p.children.Remove(this);
				p = value;
				if (p == null) Engine.roots.Add(gameObject); else p.children.Add(this);
				Engine.Flip(gameObject, was);
			}
		}
		public bool IsChildOf(Transform t) => this == t || p != null && p.IsChildOf(t);
	}

	public class RectTransform : Transform {
		public Rect rect;
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
	}

	public struct Rect { public float height; }

	public class Sprite : Object { }
	public class Canvas : Component { }
	public class Camera : Behaviour { public int pixelHeight; }
	public class CanvasGroup : Component { public float alpha = 1; }

	public class Animator : Behaviour {
		/// <summary>
		/// Only prints a line here; no animator state or parameter is kept, unlike Unity.
		/// </summary>
		public void SetTrigger(string trigger) => Console.WriteLine(name + " animator: " + trigger);
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class HideInInspector : Attribute { }

	public static class Time {
		public static float deltaTime, time, timeScale = 1;
	}

	public enum KeyCode { Escape, W, A, S, D }

	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		/// <summary>The host's call: presses or releases a key before the next frame.</summary>
		public static void Set(KeyCode key, bool pressed) {
			if (pressed ? held.Add(key) : held.Remove(key)) (pressed ? down : up).Add(key);
		}
		internal static void Next() { down.Clear(); up.Clear(); }
	}

	/// <summary>Kept in PlayerPrefs.txt in the working folder: read at start, written by Save.</summary>
	public static class PlayerPrefs {
		const string FILE = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs = File.Exists(FILE) ? File.ReadAllLines(FILE).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		static CultureInfo inv = CultureInfo.InvariantCulture;
		public static int GetInt(string key, int value = 0) => prefs.TryGetValue(key, out var s) ? int.Parse(s, inv) : value;
		public static float GetFloat(string key, float value = 0) => prefs.TryGetValue(key, out var s) ? float.Parse(s, inv) : value;
		public static string GetString(string key, string value = "") => prefs.TryGetValue(key, out var s) ? s : value;
		public static void SetInt(string key, int value) => prefs[key] = value.ToString(inv);
		public static void SetFloat(string key, float value) => prefs[key] = value.ToString(inv);
		public static void SetString(string key, string value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
		public static void Save() => File.WriteAllLines(FILE, prefs.Select(p => p.Key + "\t" + p.Value));
	}

	/// <summary>Loads Resources/&lt;path&gt;.wav beside the program, once per path.</summary>
	public static class Resources {
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		public static T Load<T>(string path) where T : Object {
			if (!loaded.TryGetValue(path, out var o)) {
				var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
				loaded[path] = o = File.Exists(file) ? new AudioClip(file) : null;
			}
			return o as T;
		}
	}

	public class AudioClip : Object {
		public float length;
		internal AudioClip(string file) {
			name = Path.GetFileNameWithoutExtension(file);
			var wav = File.ReadAllBytes(file);
			length = (wav.Length - 44f) / BitConverter.ToInt32(wav, 28);
		}
	}

	/// <summary>Prints a line for each sound it plays unless muted: that line is how a sound is heard here.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		/// <summary>
		/// playOnAwake is never read in this stub, so nothing plays when the object wakes, unlike
		/// Unity.
		/// </summary>
		public bool playOnAwake = true, mute;
		public float volume = 1;
		float end = -1;
		public bool isPlaying => Time.time < end;
		public void Play() { end = Time.time + clip.length; Sound(clip); }
		public void PlayOneShot(AudioClip c) => Sound(c);
		public void Stop() => end = -1;
		void Sound(AudioClip c) { if (!mute) Console.WriteLine("sound: " + c.name + " (volume " + volume.ToString(CultureInfo.InvariantCulture) + ")"); }
	}

	public class AsyncOperation {
		internal string scene;
		public float progress;
		public bool isDone, allowSceneActivation = true;
	}

	public static class Application {
		public static void LoadLevel(string name) => Engine.next = name;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator *(Vector2 a, float k) => new Vector2(a.x * k, a.y * k);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => default;
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
		public static Vector3 operator /(Vector3 a, float k) => new Vector3(a.x / k, a.y / k, a.z / k);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
		public static Vector3 ClampMagnitude(Vector3 v, float max) => v.magnitude > max ? v * (max / v.magnitude) : v;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red => new Color(1, 0, 0);
		public static Color white => new Color(1, 1, 1);
		public override string ToString() => FormattableString.Invariant($"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})");
	}

	public static class Mathf {
		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Max(float a, float b) => Math.Max(a, b);
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	/// <summary>
	/// Not Unity's: the host's calls. Register a scene builder, load a scene, run frames, click and
	/// send pointer events to an object by name, and dump the active UI.
	/// </summary>
	public static class Engine {
		public const float FRAME = 0.05f;
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static string next;
		internal static AsyncOperation loading;
		static bool building;
		static int frame;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void Register(string scene, Action build) => scenes[scene] = build;

		/// <summary>Replaces the scene: every old object is destroyed, the new ones are all built, then woken.</summary>
		public static void Load(string scene) {
			foreach (var g in roots.ToList()) Kill(g);
			building = true;
			scenes[scene]();
			building = false;
			foreach (var g in roots.ToList()) if (g.activeInHierarchy) Walk(g, true);
		}

		/// <summary>Made into a prefab: outside the running scene, with no messages, found by nothing.</summary>
		public static GameObject Prefab(GameObject g) { g.prefab = true; return g; }

		public static void Frame() {
			frame++;
			Time.deltaTime = FRAME * Time.timeScale;
			Time.time += Time.deltaTime;
			var all = Live().OfType<MonoBehaviour>().ToList();
			foreach (var c in all) if (c.live && !c.started) { c.started = true; c.Send("Start"); }
			foreach (var c in all) if (c.live && c.started) c.Send("Update");
			foreach (var r in routines.ToList()) if (!r.done && r.frame < frame && Time.time >= r.until) Step(r);
			Input.Next();
			if (loading != null) {
				if (loading.progress >= 0.9f && loading.allowSceneActivation) { loading.isDone = true; next = loading.scene; loading = null; }
				else loading.progress = Math.Min(loading.progress + 0.3f, 0.9f);
			}
			if (next != null) { var scene = next; next = null; Load(scene); }
		}

		public static void Run(float seconds) {
			for (int i = (int)Math.Ceiling(seconds / FRAME - 0.001); i > 0; i--) Frame();
		}

		/// <summary>The Nth active object of that name, in scene order.</summary>
		public static GameObject Find(string name, int n = 1) => All().Where(g => g.name == name).Skip(n - 1).FirstOrDefault();

		/// <summary>Clicks the Nth active object of that name; only an enabled Button answers.</summary>
		public static bool Click(string name, int n = 1) {
			var button = Find(name, n)?.GetComponent<Button>();
			if (button == null || !button.enabled) { Console.WriteLine("not clickable: " + name); return false; }
			button.onClick.Invoke();
			return true;
		}

		/// <summary>Sends a pointer event ("down", "drag" or "up") to the handlers on the named active object.</summary>
		public static void Pointer(string name, string kind, Vector2 position) {
			var data = new PointerEventData { position = position };
			foreach (var c in Find(name)?.comps.Where(c => c.live).ToList() ?? new List<Component>()) {
				if (kind == "down" && c is IPointerDownHandler d) d.OnPointerDown(data);
				if (kind == "drag" && c is IDragHandler g) g.OnDrag(data);
				if (kind == "up" && c is IPointerUpHandler u) u.OnPointerUp(data);
			}
		}

		/// <summary>The active UI, one object a line: its text, sprite, fill, colour and alpha.</summary>
		public static string Screen() {
			var s = new StringBuilder();
			foreach (var g in All()) {
				var parts = g.comps.Select(Describe).Where(p => p != null).ToList();
				int depth = 0;
				for (var t = g.transform.parent; t != null; t = t.parent) depth++;
				if (parts.Count > 0) s.Append(' ', depth * 2).Append(g.name).AppendLine(string.Concat(parts));
			}
			return s.ToString();
		}

		static string Describe(Component c) => c switch {
			Text t => $" \"{t.text.Replace("\n", " ")}\"{Look(t)}",
			Image i => (i.sprite == null ? "" : $" [{i.sprite.name}]") + (i.fillAmount < 1 ? " fill " + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "") + Look(i),
			Button b => b.enabled ? "" : " (button off)",
			CanvasGroup g => " alpha " + g.alpha.ToString("0.##", CultureInfo.InvariantCulture),
			_ => null
		};

		static string Look(Graphic g) => (g.enabled ? "" : " (hidden)") + (g.color.Equals(Color.white) ? "" : " " + g.color);

		static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));
		static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree).Where(g => g.activeInHierarchy).ToList();
		internal static IEnumerable<Component> Live() => All().SelectMany(g => g.comps).Where(c => !c.dead).ToList();

		internal static MethodInfo Method(Type type, string name) {
			if (!methods.TryGetValue((type, name), out var m))
				methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
			return m;
		}

		internal static void Wake(Component c, bool on) {
			if (building || c.dead) return;
			if (on) {
				if (!c.awoken) { c.awoken = true; c.Send("Awake"); }
				if (!c.live && !c.dead && (!(c is Behaviour b) || b.en)) { c.live = true; c.Send("OnEnable"); }
			} else if (c.live) { c.live = false; c.Send("OnDisable"); }
		}

		internal static void Flip(GameObject g, bool was) {
			if (g.activeInHierarchy != was) Walk(g, !was);
		}

		static void Walk(GameObject g, bool on) {
			foreach (var c in g.comps.ToList()) Wake(c, on);
			foreach (var t in g.transform.children.ToList()) if (t.gameObject.self) Walk(t.gameObject, on);
		}

		internal static void Kill(GameObject g) {
			if (g.dead) return;
			foreach (var t in g.transform.children.ToList()) Kill(t.gameObject);
			foreach (var c in g.comps.ToList()) Kill(c);
			g.dead = true;
			foreach (var d in g.disposables) d.Dispose();
			if (g.transform.parent == null) roots.Remove(g); else g.transform.parent.children.Remove(g.transform);
		}

		internal static void Kill(Component c) {
			Wake(c, false);
			if (c.awoken && !c.dead) c.Send("OnDestroy");
			c.dead = true;
		}

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string name) {
			var r = new Coroutine { owner = owner, routine = routine, name = name };
			routines.Add(r);
			Step(r);
			return r;
		}

		static void Step(Coroutine r) {
			if (r.owner.dead || !r.owner.gameObject.activeInHierarchy || !r.routine.MoveNext()) { r.done = true; routines.Remove(r); return; }
			r.frame = frame;
			r.until = r.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		/// <summary>
		/// Copies the object with its children; every reference inside the copy that points into the
		/// original (fields, lists, listeners) points at the copied part instead.
		/// </summary>
		internal static GameObject Clone(GameObject original) {
			var map = new Dictionary<Object, Object>();
			var copy = Copy(original, null, map);
			foreach (var (a, b) in map.ToList()) if (a is Component c) Fields(c, (Component)b, map);
			if (copy.activeInHierarchy) Walk(copy, true);
			return copy;
		}

		static GameObject Copy(GameObject o, Transform parent, Dictionary<Object, Object> map) {
			var g = new GameObject(o.name) { self = o.self };
			if (parent != null) g.transform.parent = parent;
			map[o] = g;
			map[o.transform] = g.transform;
			foreach (var c in o.comps.Where(c => !c.dead && !(c is Transform))) {
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = g;
				g.comps.Add(n);
				map[c] = n;
			}
			foreach (var t in o.transform.children) Copy(t.gameObject, g.transform, map);
			return g;
		}

		static void Fields(Component a, Component b, Dictionary<Object, Object> map) {
			if (a is Behaviour ab) ((Behaviour)b).en = ab.en;
			for (var t = a.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType) || typeof(IList).IsAssignableFrom(f.FieldType) || f.FieldType.IsDefined(typeof(SerializableAttribute)))
						f.SetValue(b, Map(f.GetValue(a), map));
		}

		static object Map(object v, Dictionary<Object, Object> map) {
			switch (v) {
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case IList list:
					var copy = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in list) copy.Add(Map(e, map));
					return copy;
				case Delegate d: return d.Target is Object t && map.TryGetValue(t, out var to) ? Delegate.CreateDelegate(d.GetType(), to, d.Method) : d;
				default: return v;
			}
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static AsyncOperation LoadSceneAsync(string name) => Engine.loading = new AsyncOperation { scene = name };
	}
}

namespace UnityEngine.Events {
	public class UnityEvent : List<Action> {
		public void AddListener(Action call) => Add(call);
		public void Invoke() { foreach (var call in ToArray()) call(); }
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
		/// <summary>
		/// ignoreTimeScale is ignored here, and the fade is handed to DOFade on this Graphic,
		/// unlike Unity, which fades the CanvasRenderer's alpha.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => DG.Tweening.DOTweenModuleUI.DOFade(this, alpha, duration);
	}
	public class Image : Graphic {
		public Sprite sprite;
		public float fillAmount = 1;
	}
	public class Text : Graphic { public string text = ""; }
	public class Button : Behaviour { public Events.UnityEvent onClick = new Events.UnityEvent(); }
}

namespace UnityEngine.EventSystems {
	public class PointerEventData { public Vector2 position; }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }

	/// <summary>Calls its listeners on pointer down and up.</summary>
	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
		public Events.UnityEvent down = new Events.UnityEvent(), up = new Events.UnityEvent();
		public void OnPointerDown(PointerEventData eventData) => down.Invoke();
		public void OnPointerUp(PointerEventData eventData) => up.Invoke();
	}
}
