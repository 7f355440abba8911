// Stand-in for the Unity engine (UnityEngine): objects and components, messages and coroutines,
// the frame loop and a small sphere physics. Not the engine: only what the game's scripts call and
// what a host program needs to build scenes and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>A live copy of a GameObject: same name, tag and scale, fresh scripts with the
		/// original's public fields; Awake runs on each script.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name) { tag = source.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				copy.components.Add(c.CopyTo(copy));
			foreach (MonoBehaviour b in copy.components.OfType<MonoBehaviour>().ToArray())
				Engine.Send(b, "Awake", null);
			return copy;
		}

		/// <summary>The object gets no further messages and leaves the scene at the end of the
		/// frame.</summary>
		public static void Destroy(Object o)
		{
			((GameObject)o).destroyed = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool live, destroyed;

		/// <summary>A new object enters the scene, unless it is a prefab.</summary>
		public GameObject(string name, bool prefab = false)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			live = !prefab;
			if (live)
				Engine.scene.Add(this);
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public Component[] GetComponents(Type type) { return components.Where(type.IsInstanceOfType).ToArray(); }

		/// <summary>Adds a component; on a live object a script gets Awake at once.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (live && c is MonoBehaviour b)
				Engine.Send(b, "Awake", null);
			return c;
		}

		/// <summary>Calls the public method of that name on each script of the object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				Engine.Send(b, methodName, value);
		}

		public static GameObject FindWithTag(string tag)
		{
			return Engine.scene.FirstOrDefault(o => o.tag == tag && !o.destroyed);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }

		internal virtual Component CopyTo(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>Turns the position and rotation by angle degrees about axis through point.</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>A new instance of the script (its constructor runs) with the public fields
		/// copied, as the engine copies serialized fields.</summary>
		internal override Component CopyTo(GameObject owner)
		{
			MonoBehaviour b = (MonoBehaviour)Activator.CreateInstance(GetType());
			foreach (FieldInfo f in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				f.SetValue(b, f.GetValue(this));
			b.gameObject = owner;
			return b;
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Material
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		internal override Component CopyTo(GameObject owner)
		{
			Renderer r = (Renderer)base.CopyTo(owner);
			r.material = new Material { mainTexture = material.mainTexture };
			return r;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	/// <summary>A sphere: radius times the object's localScale.x.</summary>
	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	/// <summary>Sees the field from above, turned with the camera.</summary>
	public class Camera : Component
	{
		/// <summary>Half the screen's height in world units.</summary>
		public float orthographicSize = 5;

		public static Camera main { get { return (Camera)GameObject.FindWithTag("MainCamera")?.GetComponent(typeof(Camera)); } }

		/// <summary>Screen x and y (pixels, y up, around the centre) from the camera-local x and z;
		/// z is the depth.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float scale = Screen.height / 2f / orthographicSize;
			return new Vector3(Screen.width / 2f + local.x * scale, Screen.height / 2f + local.z * scale, -local.y);
		}
	}

	/// <summary>Plays no sound: records the clip's name for the host.</summary>
	public class AudioSource : Component
	{
		public string clip;
		public float pitch = 1;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Engine.log.Add("sound: " + clip);
		}

		public void Stop()
		{
			isPlaying = false;
			Engine.log.Add("stopped: " + clip);
		}
	}

	/// <summary>The host's side of the engine: the scene, the level builders and the frame.</summary>
	public static class Engine
	{
		public const float fixedDeltaTime = 0.02f;
		public static List<GameObject> scene = new List<GameObject>();
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		/// <summary>Sounds played and ads shown, for the host to print.</summary>
		public static List<string> log = new List<string>();
		public static bool quit;
		internal static string pendingLevel;
		static List<KeyValuePair<IEnumerator, MonoBehaviour>> coroutines = new List<KeyValuePair<IEnumerator, MonoBehaviour>>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static float fixedTime;

		/// <summary>Replaces the scene's objects with those that the level's builder makes.</summary>
		public static void LoadLevel(string level)
		{
			foreach (GameObject o in scene)
				o.destroyed = true;
			scene.Clear();
			coroutines.Clear();
			contacts.Clear();
			pendingLevel = null;
			levels[level]();
		}

		/// <summary>Calls a script's method of that name, if it has one; a coroutine is started.</summary>
		internal static void Send(MonoBehaviour b, string message, object value)
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m == null)
				return;
			object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null,
				m.GetParameters().Length == 0 ? null : new[] { value }, null);
			if (result is IEnumerator routine && routine.MoveNext())
				coroutines.Add(new KeyValuePair<IEnumerator, MonoBehaviour>(routine, b));
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject o in scene.ToArray())
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
					if (!o.destroyed)
						yield return b;
		}

		static void Broadcast(string message)
		{
			MonoBehaviour fresh;
			while ((fresh = Behaviours().FirstOrDefault(b => !b.started)) != null)
			{
				fresh.started = true;
				Send(fresh, "Start", null);
			}
			foreach (MonoBehaviour b in Behaviours())
				Send(b, message, null);
		}

		/// <summary>Runs one frame of frameTime real seconds.</summary>
		public static void Frame(float frameTime)
		{
			Time.deltaTime = frameTime * Time.timeScale;
			Time.realtimeSinceStartup += frameTime;
			fixedTime += Time.deltaTime;
			while (fixedTime >= fixedDeltaTime - 1e-5f)
			{
				fixedTime -= fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics();
			}
			Broadcast("Update");
			foreach (var c in coroutines.ToArray())
				if (c.Value.gameObject.destroyed || !c.Key.MoveNext())
					coroutines.Remove(c);
			GUI.drawn.Clear();
			Broadcast("OnGUI");
			scene.RemoveAll(o => o.destroyed);
			if (pendingLevel != null)
				LoadLevel(pendingLevel);
			GUI.click = null;
			Input.keysDown.Clear();
			Input.mouseButtonDown = false;
		}

		/// <summary>Moves each body by its velocity, then sends trigger and collision messages for
		/// each pair that touches and pushes solid pairs apart along the line of centres.</summary>
		static void Physics()
		{
			Collider[] colliders = scene.Where(o => !o.destroyed)
				.SelectMany(o => o.components.OfType<Collider>()).ToArray();
			foreach (Collider c in colliders)
				if (c.rigidbody != null)
					c.transform.position += c.rigidbody.velocity * fixedDeltaTime;
			var touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.gameObject.destroyed || b.gameObject.destroyed || a.rigidbody == null && b.rigidbody == null)
						continue;
					Vector3 between = b.transform.position - a.transform.position;
					float reach = a.radius * a.transform.localScale.x + b.radius * b.transform.localScale.x;
					float distance = between.magnitude;
					if (distance > reach + 0.01f)
						continue;
					touching.Add((a, b));
					bool entered = !contacts.Contains((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						if (entered)
						{
							a.gameObject.SendMessage("OnTriggerEnter", b);
							b.gameObject.SendMessage("OnTriggerEnter", a);
						}
						continue;
					}
					string message = entered ? "OnCollisionEnter" : "OnCollisionStay";
					a.gameObject.SendMessage(message, new Collision { gameObject = b.gameObject });
					b.gameObject.SendMessage(message, new Collision { gameObject = a.gameObject });
					if (distance >= reach || distance < 1e-6f)
						continue;
					Vector3 push = between * ((reach - distance) / distance);
					if (a.rigidbody != null && b.rigidbody != null)
						push = push / 2;
					if (a.rigidbody != null)
						a.transform.position -= push;
					if (b.rigidbody != null)
						b.transform.position += push;
				}
			contacts = touching;
		}
	}
}
