// Stand-in for the Unity engine (UnityEngine), which is not on these machines and is not rebuilt:
// only the members that the scripts in src/ call, and Host, the frame step that plays the
// engine's loop. Physics is not simulated: the host calls the collision methods itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	public string name;
	internal bool destroyed;

	// A destroyed object compares equal to null, as in Unity.
	public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
	public static bool operator !=(Object a, Object b) => !(a == b);
	public override bool Equals(object other) => base.Equals(other);
	public override int GetHashCode() => base.GetHashCode();

	/// <summary>An active clone at the root: new components with the original's public fields, then Awake.</summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var source = (GameObject)original;
		// Unity clones the original's whole hierarchy and keeps its active state, so an inactive
		// prefab gives an inactive clone. This stub makes every clone active at the root, copies
		// only public fields and leaves out children.
		var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
		clone.transform.position = position;
		clone.transform.rotation = rotation;
		foreach (var component in source.components.Skip(1)) {
			var copy = (Component)Activator.CreateInstance(component.GetType());
			foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				field.SetValue(copy, field.GetValue(component));
			clone.Add(copy);
		}
		Host.Log("instantiate " + clone.name + " at " + position);
		foreach (var behaviour in clone.components.OfType<MonoBehaviour>().ToList()) behaviour.Call("Awake");
		return clone;
	}

	/// <summary>Removes the object and its children from the scene and stops their coroutines.</summary>
	public static void Destroy(Object obj) {
		// Unity destroys at the end of the current frame, and Destroy on a component removes that
		// component. This stub removes a GameObject at once and ignores any other argument.
		if (obj is GameObject gameObject && !gameObject.destroyed) {
			gameObject.destroyed = true;
			Host.scene.Remove(gameObject);
			Host.StopInactive();
			foreach (var child in gameObject.transform.children.ToList()) Destroy(child.gameObject);
		}
	}
}

public class GameObject : Object {
	public string tag = "Untagged";
	internal List<Component> components = new List<Component>();
	bool activeSelf = true;

	public GameObject(string name = "GameObject") {
		this.name = name;
		Add(new Transform());
		Host.scene.Add(this);
	}

	public Transform transform => (Transform)components[0];
	public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

	internal void Add(Component component) {
		component.gameObject = this;
		components.Add(component);
	}

	public T AddComponent<T>() where T : Component, new() {
		var component = new T();
		Add(component);
		if (activeInHierarchy && component is MonoBehaviour behaviour) behaviour.Call("Awake");
		return component;
	}

	public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

	/// <summary>Deactivating stops the coroutines of the object and its children, as in Unity.</summary>
	public void SetActive(bool value) {
		activeSelf = value;
		if (!value) Host.StopInactive();
	}

	public void SendMessage(string methodName, object value = null) {
		if (!activeInHierarchy) return;
		// A method that is not found is skipped silently here, whereas Unity's SendMessage by
		// default logs an error when no script receives it.
		foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Call(methodName, value);
	}

	public void BroadcastMessage(string methodName) {
		SendMessage(methodName);
		foreach (var child in transform.children.ToList()) child.gameObject.BroadcastMessage(methodName);
	}

	public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
	public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
	/// <summary>
	/// An undefined tag gives an empty result in this stub, unlike Unity, which throws.
	/// </summary>
	public static GameObject[] FindGameObjectsWithTag(string tag) => Host.scene.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public ConstantForce constantForce => GetComponent<ConstantForce>();
	public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
	public void BroadcastMessage(string methodName) => gameObject.BroadcastMessage(methodName);
}

public class Transform : Component {
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;
	internal List<Transform> children = new List<Transform>();
	Transform parentTransform;

	public Transform GetChild(int index) => children[index];

	public Transform parent {
		get => parentTransform;
		set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
	}
}

/// <summary>Scripts; their Awake, Start, Update, FixedUpdate and message targets are found by name.</summary>
public class MonoBehaviour : Component {
	internal bool started;
	static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

	internal object Call(string methodName, object value = null) {
		var key = (GetType(), methodName);
		if (!methods.TryGetValue(key, out var method))
			methods[key] = method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		if (method is null) return null;
		return method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
	}

	public void StartCoroutine(string methodName, object value = null) => Host.Begin(this, methodName, (IEnumerator)Call(methodName, value));
	public void StopCoroutine(string methodName) => Host.Stop(r => r.owner == this && r.name == methodName);
	public void StopAllCoroutines() => Host.Stop(r => r.owner == this);
	public static void print(object message) => Host.Log(message.ToString());
}

/// <summary>Holds what the scripts set; physics is not simulated.</summary>
public class Rigidbody : Component {
	public Vector3 velocity;
	bool sleeping;
	/// <summary>
	/// AddForce does nothing here, and velocity never moves the object, unlike Unity's Rigidbody,
	/// which applies both in its physics step.
	/// </summary>
	public void AddForce(Vector3 force) { }
	public void Sleep() => sleeping = true;
	public void WakeUp() => sleeping = false;
	public bool IsSleeping() => sleeping;
}

public class ConstantForce : Component {
	public Vector3 force, relativeForce;
}

public class Collider : Component { }

public class Collision {
	public GameObject gameObject;
	public ContactPoint[] contacts = new ContactPoint[0];
}

public struct ContactPoint {
	public Vector3 point;
}

public class AudioClip : Object { }

public class AudioSource : Component {
	public void PlayOneShot(AudioClip clip) => Host.Log("sound " + clip.name);
}

public class WaitForSeconds {
	public readonly float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public static class Time {
	/// <summary>
	/// Fixed here, so every frame advances game time by exactly 0.02 s. In Unity, deltaTime is the
	/// measured length of the last frame.
	/// </summary>
	public static float deltaTime = 0.02f;
}

public static class Application {
	public static string loadedLevelName;
	public static void LoadLevel(string name) {
		// Only the name is recorded and logged, while Unity unloads the current scene and loads
		// the named one.
		loadedLevelName = name;
		Host.Log("load level " + name);
	}
}

/// <summary>Values are kept in memory; Save writes nothing.</summary>
public static class PlayerPrefs {
	static Dictionary<string, string> values = new Dictionary<string, string>();
	public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var value) ? value : defaultValue;
	public static void SetString(string key, string value) => values[key] = value;
	public static void DeleteAll() => values.Clear();
	public static void Save() { }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 right => new Vector3(1, 0, 0);
	public float magnitude => (float)Math.Sqrt(Dot(this, this));
	public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
	public void Normalize() => this = normalized;

	public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public static float Angle(Vector3 from, Vector3 to) => (float)(Math.Acos(Math.Clamp(Dot(from.normalized, to.normalized), -1f, 1f)) * 180 / Math.PI);

	/// <summary>Turns the direction a fraction t of the way to b's, and blends the lengths.</summary>
	public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
		t = Math.Clamp(t, 0f, 1f);
		var from = a.normalized;
		var side = (b.normalized - from * Dot(from, b.normalized)).normalized;
		double angle = Angle(a, b) * t * Math.PI / 180;
		return (from * (float)Math.Cos(angle) + side * (float)Math.Sin(angle)) * (a.magnitude + (b.magnitude - a.magnitude) * t);
	}

	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator *(float d, Vector3 a) => a * d;
	public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
	public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

	public static Quaternion identity => new Quaternion(0, 0, 0, 1);

	/// <summary>Degrees; rotates about z, then x, then y, as Unity does.</summary>
	public static Quaternion Euler(float x, float y, float z) {
		double d = Math.PI / 360;
		double cx = Math.Cos(x * d), sx = Math.Sin(x * d), cy = Math.Cos(y * d), sy = Math.Sin(y * d), cz = Math.Cos(z * d), sz = Math.Sin(z * d);
		return new Quaternion((float)(sx * cy * cz + cx * sy * sz), (float)(cx * sy * cz - sx * cy * sz),
			(float)(cx * cy * sz - sx * sy * cz), (float)(cx * cy * cz + sx * sy * sz));
	}

	/// <summary>The shortest turn from one direction to the other; identity when either is zero.</summary>
	public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
		Vector3 a = fromDirection.normalized, b = toDirection.normalized, axis = Vector3.Cross(a, b);
		float dot = Vector3.Dot(a, b);
		if (dot < -0.99999f) {
			axis = Vector3.Cross(Math.Abs(a.x) < 0.9f ? Vector3.right : Vector3.up, a).normalized;
			return new Quaternion(axis.x, axis.y, axis.z, 0);
		}
		float length = (float)Math.Sqrt(Vector3.Dot(axis, axis) + (1 + dot) * (1 + dot));
		return new Quaternion(axis.x / length, axis.y / length, axis.z / length, (1 + dot) / length);
	}
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white => new Color(1, 1, 1, 1);
}

public static class Mathf {
	public const float PI = (float)Math.PI;
	public static float Sin(float f) => (float)Math.Sin(f);
}

public static class Random {
	static System.Random random = new System.Random();
	public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	public static int Range(int min, int max) => random.Next(min, max);

	public static Vector3 insideUnitSphere {
		get {
			Vector3 v;
			do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.magnitude > 1);
			return v;
		}
	}
}

/// <summary>
/// The host's part: the scene, and a frame step of Time.deltaTime that calls Start before a
/// script's first update, then FixedUpdate and Update, then resumes coroutines (null: next frame;
/// WaitForSeconds: after that much game time).
/// </summary>
public static class Host {
	internal static List<GameObject> scene = new List<GameObject>();
	static List<Routine> routines = new List<Routine>();
	public static int frame;
	public static double time => frame * (double)Time.deltaTime;

	internal class Routine {
		public MonoBehaviour owner;
		public string name;
		public IEnumerator body;
		public int frame;
		public double wake;
		public bool done;
	}

	internal static void Log(string message) => Console.WriteLine($"{time,6:F2} {message}");

	internal static void Begin(MonoBehaviour owner, string name, IEnumerator body) {
		var routine = new Routine { owner = owner, name = name, body = body };
		routines.Add(routine);
		Resume(routine);
	}

	static void Resume(Routine routine) {
		routine.frame = frame;
		if (!routine.body.MoveNext()) routine.done = true;
		else routine.wake = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
	}

	internal static void Stop(Func<Routine, bool> which) {
		foreach (var routine in routines) if (which(routine)) routine.done = true;
	}

	/// <summary>Stops the coroutines of scripts whose object is destroyed or inactive, children included.</summary>
	internal static void StopInactive() => Stop(r => !r.owner.gameObject.activeInHierarchy);

	static List<MonoBehaviour> Behaviours() => scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

	public static void Step() {
		frame++;
		foreach (var behaviour in Behaviours())
			if (!behaviour.started && behaviour.gameObject.activeInHierarchy) { behaviour.started = true; behaviour.Call("Start"); }
		foreach (var behaviour in Behaviours()) if (behaviour.gameObject.activeInHierarchy) behaviour.Call("FixedUpdate");
		foreach (var behaviour in Behaviours()) if (behaviour.gameObject.activeInHierarchy) behaviour.Call("Update");
		foreach (var routine in routines.ToList())
			if (!routine.done && routine.frame < frame && time >= routine.wake - 1e-4) Resume(routine);
		routines.RemoveAll(r => r.done);
	}

	public static void Run(float seconds) {
		for (double end = time + seconds - 1e-4; time < end;) Step();
	}

	/// <summary>An empty scene at time 0, for the next run or test.</summary>
	public static void Reset() {
		scene.Clear();
		routines.Clear();
		frame = 0;
		PlayerPrefs.DeleteAll();
	}
}

}
