// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour): only the members that src/ calls. The frame loop is in EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Dead(Object o) { return o is null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Destroys at the end of the frame.</summary>
		public static void Destroy(Object o) { if (!Dead(o)) EngineHost.destroyQueue.Add(o); }

		public static void DestroyImmediate(Object o, bool allowDestroyingAssets = false) { EngineHost.DestroyNow(o); }

		/// <summary>Clones a GameObject into the scene: its name with "(Clone)" and its layer.</summary>
		public static Object Instantiate(Object original)
		{
			// Copies only the name and the layer in this stub, so the clone has no components or
			// children, unlike Unity's Instantiate. An original that is not a GameObject fails the
			// cast.
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.layer = source.layer;
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool inScene;
		bool active = true;

		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (inScene) EngineHost.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b)
			{
				if (inScene) EngineHost.behaviours.Add(b);
				// Awake runs at once even on an inactive object, and OnEnable is never called
				// here. Unity holds Awake back until the object is active and follows it with
				// OnEnable.
				b.Call("Awake");
			}
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		/// <summary>
		/// Inactive children are searched too in this stub, while Unity's GetComponentInChildren
		/// without arguments skips components on inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>Finds an active scene object by name, or by a path such as "Root/Child".</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject go in EngineHost.objects)
			{
				if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				int i = parts.Length - 2;
				while (i >= 0 && t.parent != null && t.parent.name == parts[i]) { t = t.parent; i--; }
				if (i < 0 && (parts.Length == 1 || t.parent == null)) return go;
			}
			return null;
		}

		/// <summary>Calls the named method on every MonoBehaviour of this object that has it.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A message that no behaviour answers is passed over silently here; Unity's
			// SendMessage by default logs an error when there is no receiver.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
			{
				if (!b.destroyed) b.Call(methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// The local position stays as it is when the parent changes. Setting Unity's
				// transform.parent keeps the world position and changes the local one.
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal string method;
		internal MonoBehaviour owner;
		internal object waitingFor;
		internal int yieldFrame;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		internal object Call(string methodName, object value = null)
		{
			for (Type t = GetType(); t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int count = m.GetParameters().Length;
					if (m.Name == methodName && (count == 0 || (count == 1 && value != null)))
						return m.Invoke(this, count == 0 ? null : new object[] { value });
				}
			}
			return null;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

		/// <summary>Only a coroutine started by its method name can be stopped by that name.</summary>
		public Coroutine StartCoroutine(string methodName, object value = null) { return Begin((IEnumerator)Call(methodName, value), methodName); }

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { routine = routine, owner = this, method = methodName };
			EngineHost.coroutines.Add(c);
			EngineHost.Step(c);
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineHost.coroutines.Where(c => c.owner == this && c.method == methodName)) c.routine = null;
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking(string methodName) { return EngineHost.invokes.Exists(i => i.owner == this && i.method == methodName); }
	}
}
