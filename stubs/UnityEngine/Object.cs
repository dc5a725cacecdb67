// Stand-in for the Unity engine's scripting API (not the engine): Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Objects, hierarchies and copies are kept in engine-wide lists that the player loop walks.
	/// AddComponent and Instantiate only register components, so Awake waits for the next frame
	/// instead of running at once as in Unity. SetActive only flips a flag, without calling
	/// OnEnable or OnDisable.
	/// </summary>
	public class Object
	{
		[NonSerialized] internal bool destroyed;

		public virtual string name { get; set; }

		static bool Alive(Object o) => (object)o != null && !o.destroyed;

		public static implicit operator bool(Object o) => Alive(o);
		// Like Unity's: a destroyed object equals null.
		public static bool operator ==(Object a, Object b) => (object)a == null ? !Alive(b) : (object)b == null ? !Alive(a) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		// Done at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (Alive(obj)) PlayerLoop.doomed.Add(obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (var c in PlayerLoop.components)
				if (type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy) return c;
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

		internal virtual Object CloneAsset() => (Object)MemberwiseClone();

		// A GameObject (or a component's GameObject) is copied with its whole hierarchy; references into that
		// hierarchy are pointed at the copies. Any other object is copied alone.
		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				var copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var root = CloneTree(source, null, map);
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
				{
					CopyFields(c, pair.Value, map, 0);
					((Component)pair.Value).Cloned();
				}
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag };
			go.SetActive(source.activeSelf);
			Transform s = source.transform, t = go.transform;
			map[source] = go;
			map[s] = t;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			t.Attach(parent);
			foreach (var c in source.components)
				if (!(c is Transform) && !c.destroyed)
					map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (var child in s.children)
				CloneTree(child.gameObject, t, map);
			return go;
		}

		static readonly Assembly engine = typeof(Object).Assembly;

		// Unity's serialisation rule: the game's scripts give their public fields; the engine's types all but [NonSerialized].
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			// A private field of a game script is never copied, even one that Unity would
			// serialise because it is marked SerializeField; the copy keeps whatever its
			// constructor gave it.
			for (var t = from.GetType(); t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || t.Assembly == engine))
						f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
			if (v is Array a)
			{
				var copy = (Array)a.Clone();
				for (var i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return copy;
			}
			var type = v?.GetType();
			if (type == null || type == typeof(string) || !type.IsClass || !type.IsDefined(typeof(SerializableAttribute), false) || depth >= 7) return v;
			var n = Activator.CreateInstance(type, true);
			CopyFields(v, n, map, depth + 1);
			return n;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
		}

		public Transform transform { get; }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => active = value;

		internal Component Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			PlayerLoop.components.Add(c);
			return c;
		}

		public Component AddComponent(Type type) => Attach((Component)Activator.CreateInstance(type, true));
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public GUIText guiText => GetComponent<GUIText>();

		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() where T : Component => go.GetComponent<T>();

		// Called on a copy made by Instantiate after its fields are set.
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		// Runs the routine at once up to its first yield; the player loop resumes it.
		public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);

		public void StopAllCoroutines()
		{
			foreach (var c in PlayerLoop.coroutines)
				if ((object)c.owner == this) c.done = true;
		}

		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal bool done;
	}

	public sealed class Transform : Component, IEnumerable
	{
		Transform up_;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal void Attach(Transform parent)
		{
			up_?.children.Remove(this);
			up_ = parent;
			parent?.children.Add(this);
		}

		// Keeps the world pose.
		public Transform parent
		{
			get => up_;
			set
			{
				Vector3 p = position, s = lossyScale;
				var r = rotation;
				Attach(value);
				position = p;
				rotation = r;
				localScale = value == null ? s : new Vector3(s.x / value.lossyScale.x, s.y / value.lossyScale.y, s.z / value.lossyScale.z);
			}
		}

		Vector3 lossyScale => up_ == null ? localScale : Vector3.Scale(up_.lossyScale, localScale);

		public Vector3 position
		{
			get => up_ == null ? localPosition : up_.TransformPoint(localPosition);
			set => localPosition = up_ == null ? value : up_.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => up_ == null ? localRotation : up_.rotation * localRotation;
			set => localRotation = up_ == null ? value : Quaternion.Inverse(up_.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public int childCount => children.Count;

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return up_ == null ? v : up_.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(localRotation) * ((up_ == null ? p : up_.InverseTransformPoint(p)) - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
