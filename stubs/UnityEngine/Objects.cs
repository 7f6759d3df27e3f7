// Stands in for the Unity engine: objects, components, behaviours and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>Copies a prefab: its recipe (stubs/Scenes.cs) builds a fresh object in the scene.</summary>
		public static Object Instantiate(Object original)
		{
			Engine.building++;
			// Only a GameObject built with a recipe can be copied here: a plain GameObject has a
			// null recipe, and a component fails the cast. Unity's Instantiate clones any object.
			GameObject copy = ((GameObject)original).recipe();
			Engine.building--;
			Engine.Sync(copy);
			return copy;
		}

		/// <summary>Removes a GameObject (children too) or one component at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.doomed.Add(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly Func<GameObject> recipe;
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name) : this(name, null) { }

		/// <summary>With a recipe the object is a prefab: kept out of the scene until instantiated.</summary>
		internal GameObject(string name, Func<GameObject> recipe)
		{
			this.name = name;
			this.recipe = recipe;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (recipe == null) Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			Engine.Sync(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found) return found;
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			Engine.Sync(this);
			return c;
		}

		public void SendMessage(string method) { Send(method, null); }
		public void SendMessage(string method, object value) { Send(method, new[] { value }); }

		void Send(string method, object[] args)
		{
			bool found = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = Engine.Method(c.GetType(), method);
				if (m == null) continue;
				found = true;
				Engine.Invoke(c, m, m.GetParameters().Length == 0 ? null : args);
			}
			if (!found) Engine.Print("error: SendMessage " + method + " has no receiver on " + name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag no object uses gives null here, unlike Unity, which throws for a tag that is
			// not defined.
			return Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled { get { return on; } set { on = value; Engine.Sync(gameObject); } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
		public void InvokeRepeating(string method, float delay, float rate) { Engine.invokes.Add(new Engine.Repeat(this, method, Engine.time + delay, rate)); }
		public void CancelInvoke(string method) { Engine.invokes.RemoveAll(r => r.owner == this && r.method == method); }
	}

	public class Transform : Component
	{
		Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get { return up; }
			set
			{
				Vector3 p = position;
				if (up != null) up.children.Remove(this);
				up = value;
				if (up != null) up.children.Add(this);
				position = p;
			}
		}

		internal Transform root { get { return up == null ? this : up.root; } }
		internal void Detach() { if (up != null) up.children.Remove(this); }

		public Vector3 lossyScale { get { return up == null ? localScale : Vector3.Scale(up.lossyScale, localScale); } }

		public Vector3 position
		{
			// Ignores localEulerAngles: only parent positions and scales are applied, whereas
			// Unity also turns the offset by each parent's rotation.
			get { return up == null ? localPosition : up.position + Vector3.Scale(up.lossyScale, localPosition); }
			set { localPosition = up == null ? value : up.InverseTransformPoint(value); }
		}

		public Vector3 InverseTransformPoint(Vector3 world)
		{
			Vector3 d = world - position, s = lossyScale;
			return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Matches only a direct child's exact name; Unity's FindChild also follows a path such as
		/// a/b.
		/// </summary>
		public Transform FindChild(string name) { return children.Find(c => c.name == name); }
	}
}
