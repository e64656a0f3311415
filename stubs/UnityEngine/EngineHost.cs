// Stand-in for the Unity player loop, and the calls a host makes to drive it: one frame on a fixed
// game-time step (Start, FixedUpdate, Update, invokes, coroutines, end-of-frame destroys), a new
// empty scene, key presses and the Quit request.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Advances the scene by one fixed 0.02 s game-time step per Frame, where Unity uses real frame
	/// time, running Starts, updates, invokes, coroutines, then queued destroys.
	/// </summary>
	public static class EngineHost
	{
		public const float FrameTime = 0.02f;

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float repeat;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();

		public static int frameCount { get; private set; }
		public static bool QuitAsked { get; internal set; }

		/// <summary>The scene's root objects, in the order they were made.</summary>
		public static IEnumerable<GameObject> Roots { get { return objects.Where(o => !o.destroyed && o.transform.parent == null); } }

		/// <summary>Drops every object (each then reads as destroyed), coroutine and invoke, and resets
		/// the clock and the request to quit.</summary>
		public static void NewScene()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			keysDown.Clear();
			keysPressed.Clear();
			Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			QuitAsked = false;
		}

		/// <summary>The key reads as pressed down in the next frame.</summary>
		public static void PressKey(KeyCode key) { keysPressed.Add(key); }

		static bool Live(MonoBehaviour b) { return !b.destroyed && !b.gameObject.destroyed && b.gameObject.activeInHierarchy; }

		public static void Frame()
		{
			frameCount++;
			Time.realtimeSinceStartup += FrameTime;
			Time.time += FrameTime * Time.timeScale;
			keysDown.UnionWith(keysPressed);
			keysPressed.Clear();

			foreach (MonoBehaviour b in behaviours.ToList())
			{
				if (!Live(b) || b.started) continue;
				b.started = true;
				if (b.Call("Start") is IEnumerator routine) b.StartCoroutine(routine);
			}
			// FixedUpdate runs once per frame here; Unity runs it once per elapsed fixed step,
			// possibly zero or several times.
			foreach (string method in new[] { "FixedUpdate", "Update" })
			{
				foreach (MonoBehaviour b in behaviours.ToList())
				{
					if (Live(b) && b.started) b.Call(method);
				}
			}
			foreach (Invocation i in invokes.ToList())
			{
				if (!invokes.Contains(i) || i.due > Time.time) continue;
				if (i.repeat > 0) i.due += i.repeat;
				else invokes.Remove(i);
				if (!i.owner.destroyed) i.owner.Call(i.method);
			}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.routine == null || !Live(c.owner) || c.yieldFrame >= frameCount) continue;
				// Only a WWW holds a coroutine back; other yields such as WaitForSeconds resume
				// next frame, whereas Unity waits them out.
				if (c.waitingFor is WWW www && !www.isDone) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.routine == null || c.owner.destroyed);

			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			keysDown.Clear();
		}

		internal static void Step(Coroutine c)
		{
			IEnumerator routine = c.routine;
			if (routine.MoveNext())
			{
				c.waitingFor = routine.Current;
				c.yieldFrame = frameCount;
			}
			else c.routine = null;
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) DestroyNow(c);
				go.destroyed = true;
				go.transform.parent = null;
				objects.Remove(go);
				return;
			}
			if (o is MonoBehaviour b)
			{
				behaviours.Remove(b);
				invokes.RemoveAll(i => i.owner == b);
				b.Call("OnDestroy");
			}
			o.destroyed = true;
			if (o is Component component) component.gameObject.components.Remove(component);
		}
	}
}
