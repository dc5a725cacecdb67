// Stand-in for the Unity engine's scripting API (not the engine): the player loop and coroutines, Time, Input, KeyCode.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Awake waits for the next RunFrame, whereas Unity calls it as soon as the object is created
	/// or the component is added. FixedUpdate runs exactly once a frame whenever timeScale is above
	/// zero, not on a fixed time step as in Unity.
	/// </summary>
	public static class PlayerLoop
	{
		public static bool quit;

		internal static int frame;
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		// One frame of 1/60 s.
		public static void RunFrame()
		{
			frame++;
			Time.Advance();
			Input.Latch();
			var all = components.OfType<MonoBehaviour>().ToArray();
			foreach (var b in all)
				if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
				{
					b.awoken = true;
					Send(b, "Awake");
				}
			foreach (var b in all)
				if (b.awoken && !b.started && Runs(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			if (Time.timeScale > 0) Broadcast(all, "FixedUpdate");
			Broadcast(all, "Update");
			foreach (var c in coroutines.ToArray())
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
				if (c.done || c.frame >= frame || c.wait is Coroutine w && !w.done) continue;
				if (c.wait is WWW www) www.Wait();
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (var c in components.ToArray())
			{
				if (c is Animation a && Runs(a)) a.Sample();
				if (c is AudioSource s) s.Tick();
			}
			ScreenRecord.items.Clear();
			foreach (var b in all)
				if (b.started && Runs(b))
				{
					GUI.matrix = Matrix4x4.identity;
					GUI.color = Color.white;
					Send(b, "OnGUI");
				}
			foreach (var o in doomed.ToArray()) Kill(o);
			doomed.Clear();
			components.RemoveAll(c => c.destroyed);
		}

		static bool Runs(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

		static void Broadcast(MonoBehaviour[] all, string message)
		{
			foreach (var b in all)
				if (b.started && Runs(b)) Send(b, message);
		}

		// Messages are found by name, public or not, without parameters; an exception is reported and the frame goes on.
		static void Send(MonoBehaviour b, string message)
		{
			var key = (b.GetType(), message);
			if (!messages.TryGetValue(key, out var m))
			{
				for (var t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[key] = m;
			}
			if (m == null) return;
			try
			{
				if (m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator routine) StartCoroutine(b, routine);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		// `yield return null` (or any value) resumes next frame; a WWW resumes once done, the loop waiting for it then; a Coroutine waits for it.
		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext())
				{
					c.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				c.done = true;
				Console.Error.WriteLine(e);
				return;
			}
			c.wait = c.routine.Current;
			c.frame = frame;
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			o.destroyed = true;
			if (o is GameObject g)
			{
				g.transform.parent?.children.Remove(g.transform);
				foreach (var c in g.components) c.destroyed = true;
				foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject);
			}
			else if (o is Component c)
				c.gameObject.components.Remove(c);
		}
	}

	public static class Time
	{
		static double clock;

		public static float timeScale { get; set; } = 1;
		public static float deltaTime { get; private set; }
		public static float time => (float)clock;
		/// <summary>
		/// This counts frames at 60 a second instead of reading a real clock as Unity does.
		/// </summary>
		public static float realtimeSinceStartup => PlayerLoop.frame / 60f;

		internal static void Advance()
		{
			deltaTime = timeScale / 60f;
			clock += deltaTime;
		}
	}

	// The host sets the device state; edges and pressed keys are latched at the start of each frame.
	public static class Input
	{
		static bool next, held, down, up;
		static HashSet<KeyCode> pending = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }

		public static void SetMouseButton(bool held) => next = held;
		public static void PressKey(KeyCode key) => pending.Add(key);

		internal static void Latch()
		{
			down = next && !held;
			up = !next && held;
			held = next;
			pressed = pending;
			pending = new HashSet<KeyCode>();
		}

		/// <summary>
		/// Only button 0 is tracked, so any other button always reads false.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

		// Unity's key names: "left" for LeftArrow, "a" for A, "1" for Alpha1.
		public static bool GetKey(string name) => pressed.Any(k =>
		{
			var s = k.ToString();
			return name == (s.EndsWith("Arrow") ? s[..^5] : s.StartsWith("Alpha") ? s[5..] : s).ToLowerInvariant();
		});
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, RightShift = 303, LeftShift = 304
	}
}
