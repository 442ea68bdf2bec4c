// Stand-in for the Unity engine: Object, Component, Behaviour and GameObject. The engine can't run
// here, so the scene's objects and their components are kept in memory for EngineLoop to drive.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		//----------------------------------------------
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		//----------------------------------------------
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = source.Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (original is GameObject)
				return copy;
			return copy.components[source.components.IndexOf((Component)original)];
		}

		/// <summary>
		/// The object goes at the end of the frame, as in the engine. The scripts here destroy
		/// whole game objects only.
		/// </summary>
		public static void Destroy (Object obj)
		{
			// Destroying a component throws an invalid cast here, unlike Unity, which removes just
			// that component.
			EngineLoop.destroying.Add((GameObject)obj);
		}

		// As in the engine, a destroyed object compares equal to null and converts to false.
		public static implicit operator bool (Object obj)
		{
			return !ReferenceEquals(obj, null) && !obj.destroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			if (!a || !b)
				return !a && !b;
			return ReferenceEquals(a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object other)
		{
			return other is Object obj && this == obj;
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode();
		}

		public override string ToString ()
		{
			// This stub gives the bare name; Unity adds the type in parentheses.
			return name;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T> () where T : Component
		{
			return gameObject.GetComponentInParent<T>();
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : Component
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		internal virtual Component Clone ()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		internal bool awake, started;
		private bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				if (awake && gameObject.activeInHierarchy)
					EngineLoop.Message(this, value ? "OnEnable" : "OnDisable");
			}
		}

		internal override Component Clone ()
		{
			Behaviour copy = (Behaviour)base.Clone();
			copy.awake = copy.started = false;
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			EngineLoop.objects.Add(this);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent (Type type)
		{
			// Awake and OnEnable are not sent here when the component is added, unlike Unity on an
			// active object.
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T> () where T : Component
		{
			return components.OfType<T>().ToArray();
		}

		public T GetComponentInParent<T> () where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : Component
		{
			if (!includeInactive && !activeInHierarchy)
				return new T[0];
			return GetComponents<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
		}

		public void SetActive (bool value)
		{
			if (value == activeSelf)
				return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy)
				Toggle(value);
		}

		/// <summary>
		/// Sends OnEnable or OnDisable to the woken behaviours of this object and its active children.
		/// </summary>
		internal void Toggle (bool on)
		{
			foreach (Behaviour b in GetComponents<Behaviour>())
				if (b.awake && b.enabled)
					EngineLoop.Message(b, on ? "OnEnable" : "OnDisable");
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf)
					child.gameObject.Toggle(on);
		}

		internal GameObject Copy (Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
			copy.tag = tag;
			copy.activeSelf = activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components)
			{
				if (c is Transform)
					continue;
				Component k = c.Clone();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform);
			return copy;
		}

		//----------------------------------------------
		// Lookups see active scene objects only, never prefabs.
		//----------------------------------------------
		public static GameObject Find (string name)
		{
			return EngineLoop.Live().FirstOrDefault(o => o.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			// An undefined tag gives null here, and an empty array below, unlike Unity, which
			// throws.
			return EngineLoop.Live().FirstOrDefault(o => o.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return EngineLoop.Live().Where(o => o.tag == tag).ToArray();
		}
	}
}
