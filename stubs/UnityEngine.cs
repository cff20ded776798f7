// Stand-in for the Unity engine: the members the game's scripts call, and the engine's part that the
// start and the tests drive: the frame loop, box physics, Instantiate, scenes, PlayerPrefs in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new Vector3();
	public static Vector3 forward => new Vector3(0, 0, 1);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
	public static Vector3 operator -(Vector3 a) => a * -1;
	public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
	public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
	public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
}

public struct Quaternion {
	const float Deg = MathF.PI / 180;
	internal N.Quaternion q;
	internal Quaternion(N.Quaternion q) { this.q = q; }
	public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
	public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Deg, x * Deg, z * Deg));
	public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
	public static Quaternion LookRotation(Vector3 forward) {
		var f = N.Vector3.Normalize(forward);
		return Euler(-MathF.Asin(f.Y) / Deg, MathF.Atan2(f.X, f.Z) / Deg, 0);
	}
	internal static Quaternion Inverse(Quaternion a) => new Quaternion(N.Quaternion.Inverse(a.q));
	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
	public static Vector3 operator *(Quaternion a, Vector3 v) => N.Vector3.Transform(v, a.q);
}

public static class Random {
	static System.Random r = new System.Random();
	public static int Range(int min, int max) => max > min ? r.Next(min, max) : min;
	public static float Range(float min, float max) => min + (float)r.NextDouble() * (max - min);
}

public static class Time {
	public static float deltaTime;
	public static int frameCount;
}

public enum KeyCode { C }

// Set by whoever runs the loop; a key pressed counts for one frame.
public static class Input {
	public static HashSet<KeyCode> keysDown = new();
	public static Dictionary<string, float> axes = new();
	public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
}

public static class Debug {
	public static void Log(object message) => Console.WriteLine(message);
}

public static class PlayerPrefs {
	internal static Dictionary<string, int> ints = new();
	public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var v) ? v : defaultValue;
	public static void SetInt(string key, int value) => ints[key] = value;
}

// No browser or window here: OpenURL and Quit are only kept.
public static class Application {
	public static int loadedLevel;
	public static string openedURL;
	public static bool quit;
	public static void LoadLevel(string name) => LoadLevel(Engine.scenes.FindIndex(s => s.name == name));
	public static void LoadLevel(int index) {
		// Loading happens at once, inside this call, unlike Unity, where the load completes in the
		// next frame; the old objects are gone before the call returns.
		Engine.objects.ToList().ForEach(g => g.Kill());
		Physics.touching.Clear();
		loadedLevel = index;
		Engine.hold++;
		Engine.scenes[index].build();
		Engine.hold--;
		Engine.Wake();
	}
	public static AsyncOperation LoadLevelAsync(string name) => Engine.pending = new AsyncOperation { level = name };
	public static void OpenURL(string url) => openedURL = url;
	public static void Quit() => quit = true;
}

public class AsyncOperation {
	internal string level;
	public bool isDone;
}

public class WaitForSeconds {
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Object {
	internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	public string name;
	/// <summary>
	/// Destroy removes the object at once, unlike Unity, which delays destruction until after the
	/// current Update loop.
	/// </summary>
	public static void Destroy(GameObject obj) => obj.Kill();
	public static Object FindObjectOfType(Type type) =>
		Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

	// References into the copied hierarchy point at the copy's parts.
	public static GameObject Instantiate(GameObject original) {
		var map = new Dictionary<Object, Object>();
		Engine.hold++;
		var copy = Copy(original, map, null);
		foreach (var c in map.Values.OfType<MonoBehaviour>())
			for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(All)) {
					if (f.GetValue(c) is Object o && map.TryGetValue(o, out var m)) f.SetValue(c, m);
					else if (f.GetValue(c) is Object[] a) {
						var b = (Object[])a.Clone();
						for (int i = 0; i < b.Length; i++) if (b[i] != null && map.TryGetValue(b[i], out var e)) b[i] = e;
						f.SetValue(c, b);
					}
				}
		Engine.hold--;
		Engine.Wake();
		return copy;
	}

	static GameObject Copy(GameObject g, Dictionary<Object, Object> map, Transform parent) {
		var n = new GameObject(g.name) { tag = g.tag, layer = g.layer, activeSelf = g.activeSelf };
		map[g] = n;
		map[g.transform] = n.transform;
		n.transform.parent = parent;
		n.transform.localPosition = g.transform.localPosition;
		n.transform.localRotation = g.transform.localRotation;
		foreach (var c in g.components.Skip(1)) map[c] = n.Attach(c.Clone());
		foreach (var child in g.transform.children) Copy(child.gameObject, map, n.transform);
		return n;
	}
}

public class GameObject : Object {
	public string tag = "Untagged";
	public int layer;
	public bool activeSelf = true;
	internal bool destroyed;
	internal List<Component> components = new();
	public Transform transform { get; }
	public GameObject(string name) {
		this.name = name;
		transform = (Transform)Attach(new Transform());
		Engine.objects.Add(this);
	}
	public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
	public T AddComponent<T>() where T : Component, new() {
		var c = (T)Attach(new T());
		Engine.Wake();
		return c;
	}
	internal Component Attach(Component c) {
		c.go = this;
		components.Add(c);
		return c;
	}
	/// <summary>
	/// Activating wakes scripts, but neither change sends OnEnable or OnDisable as Unity does.
	/// </summary>
	public void SetActive(bool value) {
		activeSelf = value;
		if (value) Engine.Wake();
	}
	public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	internal void Kill() {
		destroyed = true;
		Engine.objects.Remove(this);
		foreach (var child in transform.children.ToList()) child.gameObject.Kill();
		transform.parent = null;
	}
	internal void Send(string message, params object[] args) {
		foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Send(message, args);
	}
}

public class Component : Object {
	internal GameObject go;
	public GameObject gameObject => go;
	public Transform transform => go.transform;
	public string tag => go.tag;
	public Rigidbody rigidbody => go.rigidbody;
	public T GetComponent<T>() where T : class => go.GetComponent<T>();
	internal virtual Component Clone() => (Component)MemberwiseClone();
}

// Scale stays local.
public class Transform : Component {
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 localScale = new Vector3(1, 1, 1);
	Transform parentTransform;
	internal List<Transform> children = new();
	public Vector3 position {
		get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
		set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
	}
	public Quaternion rotation {
		get => parent == null ? localRotation : parent.rotation * localRotation;
		set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
	}
	public Transform parent {
		get => parentTransform;
		set {
			var (p, r) = (position, rotation);
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
			(position, rotation) = (p, r);
		}
	}
}

public class MonoBehaviour : Component {
	internal bool awoken, started;
	List<(IEnumerator routine, Func<bool> ready)> routines = new();
	List<(string method, double at, float rate)> invokes = new();

	/// <summary>
	/// Unity returns a Coroutine; this stub returns nothing. It treats any yielded value other than
	/// WaitForSeconds or AsyncOperation as no wait at all, resuming at the next Tick, whereas Unity
	/// waits on a yielded nested IEnumerator.
	/// </summary>
	public void StartCoroutine(IEnumerator routine) {
		if (!routine.MoveNext()) return;
		var wait = routine.Current;
		double until = Engine.time + ((wait as WaitForSeconds)?.seconds ?? 0) - 1e-6;
		routines.Add((routine, () => wait is AsyncOperation op ? op.isDone : Engine.time > until));
	}
	public void InvokeRepeating(string methodName, float time, float repeatRate) =>
		invokes.Add((methodName, Engine.time + time, repeatRate));

	internal void Tick() {
		var due = routines.Where(r => r.ready()).ToList();
		routines.RemoveAll(due.Contains);
		foreach (var r in due) StartCoroutine(r.routine);
		for (int i = 0; i < invokes.Count; i++)
			if (Engine.time >= invokes[i].at - 1e-6) {
				invokes[i] = (invokes[i].method, invokes[i].at + invokes[i].rate, invokes[i].rate);
				Send(invokes[i].method);
			}
	}

	internal void Send(string message, params object[] args) {
		MethodInfo m = null;
		for (var t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType) m = t.GetMethod(message, All);
		m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
	}

	internal override Component Clone() {
		var c = (MonoBehaviour)base.Clone();
		c.awoken = c.started = false;
		c.routines = new();
		c.invokes = new();
		return c;
	}
}

public enum RigidbodyConstraints { None }

/// <summary>
/// No gravity is applied here, unlike Unity, whose rigidbodies fall by default; force and drag
/// change velocity only.
/// </summary>
public class Rigidbody : Component {
	public float mass = 1, drag;
	public Vector3 velocity;
	internal Vector3 angularVelocity;
	public RigidbodyConstraints constraints;
	public void AddRelativeForce(Vector3 force) => velocity += transform.rotation * force * (Engine.Frame1 / mass);
	public void AddTorque(Vector3 torque) => angularVelocity += torque * (Engine.Frame1 / mass);
	internal void Move() {
		velocity *= 1 - drag * Engine.Frame1;
		angularVelocity *= 1 - drag * Engine.Frame1;
		transform.position += velocity * Engine.Frame1;
		N.Vector3 turn = angularVelocity * Engine.Frame1;
		if (turn.Length() > 0)
			transform.rotation = new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(turn), turn.Length())) * transform.rotation;
	}
}

// A box along the world axes.
public class Collider : Component {
	/// <summary>
	/// Unity's Collider has no size, only BoxCollider does; here every collider is a box that
	/// ignores rotation and scale.
	/// </summary>
	public Vector3 size = new Vector3(1, 1, 1);
	public bool isTrigger;
	internal (N.Vector3 lo, N.Vector3 hi) Box() {
		N.Vector3 p = transform.position, e = size * 0.5f;
		return (p - e, p + e);
	}
	internal float? Ray(N.Vector3 origin, N.Vector3 direction) {
		var (lo, hi) = Box();
		float near = 0, far = float.MaxValue;
		for (int i = 0; i < 3; i++) {
			float a = (lo[i] - origin[i]) / direction[i], b = (hi[i] - origin[i]) / direction[i];
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
		}
		return near <= far ? near : null;
	}
}

public struct ContactPoint { public Vector3 point; }

public class Collision {
	public Transform transform;
	public GameObject gameObject;
	public Rigidbody rigidbody;
	public ContactPoint[] contacts;
	internal Collision(Collider other, Vector3 point) {
		gameObject = other.gameObject;
		transform = other.transform;
		rigidbody = other.rigidbody;
		contacts = new[] { new ContactPoint { point = point } };
	}
}

public struct RaycastHit { public float distance; }

public struct LayerMask {
	public int value;
	public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public static class Physics {
	internal static HashSet<(Collider, Collider)> touching = new();

	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
		hitInfo = new RaycastHit { distance = maxDistance };
		bool hit = false;
		foreach (var c in Engine.Live<Collider>())
			if ((layerMask >> c.gameObject.layer & 1) != 0 && c.Ray(origin, N.Vector3.Normalize(direction)) is float d && d <= hitInfo.distance) {
				hitInfo.distance = d;
				hit = true;
			}
		return hit;
	}

	// Moves the bodies, then reports overlaps that begin as OnTriggerEnter or OnCollisionEnter, and
	// go on as OnCollisionStay.
	internal static void Simulate() {
		// Overlapping bodies are only reported, never pushed apart, and no Exit messages or
		// trigger Stay are sent, unlike Unity's physics.
		foreach (var b in Engine.Live<Rigidbody>()) b.Move();
		var cs = Engine.Live<Collider>();
		var now = new HashSet<(Collider, Collider)>();
		for (int i = 0; i < cs.Count; i++)
			for (int j = i + 1; j < cs.Count; j++) {
				Collider a = cs[i], b = cs[j];
				var (alo, ahi) = a.Box();
				var (blo, bhi) = b.Box();
				N.Vector3 lo = N.Vector3.Max(alo, blo), hi = N.Vector3.Min(ahi, bhi), gap = hi - lo;
				if (gap.X <= 0 || gap.Y <= 0 || gap.Z <= 0 || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
				now.Add((a, b));
				Vector3 point = (lo + hi) * 0.5f;
				if (a.isTrigger || b.isTrigger) {
					if (touching.Contains((a, b))) continue;
					a.gameObject.Send("OnTriggerEnter", b);
					b.gameObject.Send("OnTriggerEnter", a);
				} else {
					string message = touching.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
					a.gameObject.Send(message, new Collision(b, point));
					b.gameObject.Send(message, new Collision(a, point));
				}
			}
		touching = now;
	}
}

public class ParticleSystem : Component {
	public bool isPlaying;
	public void Play() => isPlaying = true;
	public void Play(bool withChildren) => Play();
}

public class AudioClip : Object { }

public class AudioSource : Component {
	public AudioClip clip;
	public bool isPlaying;
	public void Play() => isPlaying = true;
	public void Stop() => isPlaying = false;
}

public static class Engine {
	internal const float Frame1 = 0.02f;
	internal static List<GameObject> objects = new();
	internal static List<(string name, Action build)> scenes = new();
	internal static AsyncOperation pending;
	internal static double time;
	internal static int hold;

	// The order of calls is the build order.
	public static void AddScene(string name, Action build) => scenes.Add((name, build));

	public static void Reset() {
		objects.Clear();
		scenes.Clear();
		PlayerPrefs.ints.Clear();
		Input.keysDown.Clear();
		Input.axes.Clear();
		pending = null;
		Application.openedURL = null;
		Application.quit = false;
		Time.frameCount = 0;
		time = 0;
	}

	public static void Step(float seconds) {
		for (int i = 0; i < Math.Round(seconds / Frame1); i++) Frame();
	}

	static void Frame() {
		Time.deltaTime = Frame1;
		time = ++Time.frameCount * (double)Frame1;
		if (pending != null) {
			var load = pending;
			pending = null;
			Application.LoadLevel(load.level);
			load.isDone = true;
		}
		Each(b => { if (!b.started) { b.started = true; b.Send("Start"); } });
		// There is exactly one FixedUpdate per frame, with deltaTime fixed at 0.02 s, unlike
		// Unity, where fixed steps and rendered frames are timed apart.
		Each(b => b.Send("FixedUpdate"));
		Physics.Simulate();
		Each(b => b.Send("Update"));
		Each(b => b.Tick());
		Input.keysDown.Clear();
	}

	static void Each(Action<MonoBehaviour> call) {
		foreach (var b in Live<MonoBehaviour>()) if (b.gameObject.activeInHierarchy) call(b);
	}

	// Not while a scene or a copy is being built.
	internal static void Wake() {
		if (hold > 0) return;
		foreach (var b in Live<MonoBehaviour>().Where(b => !b.awoken)) {
			b.awoken = true;
			b.Send("Awake");
		}
	}

	internal static List<T> Live<T>() where T : Component =>
		objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
}
}
