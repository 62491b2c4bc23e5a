// Stand-in for the Unity engine's objects and components: only what the game's scripts and the host use.
// Scripts get their messages (Awake, Start, Update, OnCollisionEnter, invokes, coroutines) by method name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		/// <summary>Takes a GameObject out of its scene at once.</summary>
		public static void Destroy(Object obj) {
			// Unity delays destruction until after the current Update loop and also accepts
			// components. Here the object goes at once, and anything but a GameObject makes this
			// cast throw.
			var o = (GameObject)obj;
			o.SetActive(false);
			o.transform.parent = null;
			Host.objects.Remove(o);
		}
		/// <summary>The components of type T on objects active in the hierarchy.</summary>
		public static T[] FindObjectsOfType<T>() where T : Component {
			return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
		}
	}
	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Unity also sends OnEnable or OnDisable to the object's scripts when this changes; the
		/// stub only sets the flag.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			// Awake runs here even on an inactive object, where Unity waits until the object is
			// first activated.
			if (c is MonoBehaviour) Host.Call(c, "Awake");
			return c;
		}
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		/// <summary>
		/// A message that no script receives is ignored silently here, whereas Unity's default
		/// SendMessage logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (var c in components.OfType<MonoBehaviour>().ToList()) Host.Call(c, methodName, value);
		}
		public static GameObject Find(string name) { return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
		public static GameObject FindWithTag(string tag) { return Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }
	}
	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}
	/// <summary>Positions are kept in world space; the parent only orders the hierarchy and its activity.</summary>
	public class Transform : Component {
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Transform parent {
			get { return parentTransform; }
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void Translate(Vector3 translation, Space relativeTo) {
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);
		}
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) {
			var turn = Quaternion.Euler(xAngle, yAngle, zAngle);
			rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
		}
	}
	public class Behaviour : Component { }
	public class MonoBehaviour : Behaviour {
		internal bool started;
		/// <summary>An InvokeRepeating (routine null) or a coroutine, due at the scaled time `at`.</summary>
		class Timer { public string name; public double at; public float repeat; public IEnumerator routine; }
		readonly List<Timer> timers = new List<Timer>();
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			timers.Add(new Timer { name = methodName, at = Time.clock + time, repeat = repeatRate });
		}
		public void CancelInvoke() { timers.RemoveAll(t => t.routine == null); }
		public void CancelInvoke(string methodName) { timers.RemoveAll(t => t.routine == null && t.name == methodName); }
		public void StartCoroutine(string methodName) {
			var t = new Timer { name = methodName, routine = (IEnumerator)Host.Call(this, methodName) };
			timers.Add(t);
			Step(t);
		}
		public void StopCoroutine(string methodName) { timers.RemoveAll(t => t.routine != null && t.name == methodName); }
		public static void print(object message) { Console.WriteLine("[log] " + message); }
		/// <summary>Runs each due invoke once a frame and resumes each due coroutine.</summary>
		internal void RunTimers() {
			foreach (var t in timers.ToList()) {
				if (!timers.Contains(t) || Time.clock < t.at - 1e-4) continue;
				if (t.routine != null) { Step(t); continue; }
				t.at += t.repeat;
				Host.Call(this, t.name);
			}
		}
		void Step(Timer t) {
			if (t.routine != null && t.routine.MoveNext()) t.at = Time.clock + ((t.routine.Current as WaitForSeconds)?.seconds ?? 0);
			else timers.Remove(t);
		}
	}
	/// <summary>An orthographic camera: a screen point becomes a ray along the camera's facing.</summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		float unitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }
		public Ray ScreenPointToRay(Vector3 position) {
			var offset = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, 0);
			return new Ray(transform.position + transform.rotation * offset, transform.forward);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) {
			var d = new Quaternion { q = System.Numerics.Quaternion.Inverse(transform.rotation.q) } * (position - transform.position);
			return new Vector3(d.x / unitsPerPixel + Screen.width / 2f, d.y / unitsPerPixel + Screen.height / 2f, d.z);
		}
	}
	public class Collider : Component { }
	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
	}
	public class Collision {
		public Collider collider { get; }
		public Collision(Collider collider) { this.collider = collider; }
	}
	public class TextMesh : Component {
		public string text = "";
	}
	public class SpriteRenderer : Component {
		public Color color = new Color(1, 1, 1, 1);
	}
	public class Animation : Behaviour {
		public void Play() { Console.WriteLine("[animation] " + name); }
	}
	public class AudioClip : Object { }
	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("[sound] " + clip.name); }
	}
	public class AudioListener : Behaviour {
		public static bool pause;
	}
}
