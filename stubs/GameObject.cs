// Stand-in for the game engine's scene objects: GameObject, Component, Behaviour and MonoBehaviour
// (active state, tags, layers, components, messages and coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		internal bool kept;
		internal bool template;

		public int layer;
		public string tag = "Untagged";

		public Transform transform { get; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.roots.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !template && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			if (!value)
				foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>(true))
					mb.coroutines.Clear();
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) Engine.pendingStart.Add((MonoBehaviour)c);
			if (c is Collider) Engine.colliders.Add((Collider)c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Attach(Activator.CreateInstance<T>());
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(transform, found, includeInactive);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found, bool includeInactive)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform child in t.children) Collect(child, found, includeInactive);
		}

		/// <summary>Calls the named method on every script of this object (a tap is "OnClick").</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A method that no script has is skipped silently here, whereas Unity's SendMessage by
			// default logs an error when nothing receives the message.
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
				mb.Invoke(methodName, value);
		}

		public static GameObject Find(string name)
		{
			// Only whole names are compared here, while Unity's Find also reads a name containing
			// a slash as a path through parent objects.
			return Engine.ActiveObjects().FirstOrDefault(go => go.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool IsDead() { return destroyed || gameObject.destroyed; }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so setting it calls no OnEnable or OnDisable, unlike Unity's
		/// enabled property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Engine.Routine> coroutines = new List<Engine.Routine>();
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Routine r = new Engine.Routine { routine = routine };
			coroutines.Add(r);
			Engine.Step(this, r);
		}

		internal bool Has(string methodName)
		{
			return Engine.FindMethod(GetType(), methodName) != null;
		}

		internal void Invoke(string methodName, object value = null)
		{
			System.Reflection.MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m != null)
				Engine.Guard(() => m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
