// Stand-in for the Unity engine (not the engine): objects, components, transforms and behaviours,
// written from what the game's scripts and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int id = ++nextId;
		internal string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool isDestroyed { get { return destroyed; } }

		static bool alive(Object o) { return (object)o != null && !o.isDestroyed; }

		/// <summary>A destroyed object reads as false and equals null, as in the engine.</summary>
		public static implicit operator bool(Object o) { return alive(o); }

		public static bool operator ==(Object a, Object b)
		{
			if (!alive(a) || !alive(b)) return alive(a) == alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return ReferenceEquals(this, o); }

		public override int GetHashCode() { return id; }

		/// <summary>A copy of the object with its children and components, placed and active in the scene.</summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Engine.CloneTree(original, null, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) Engine.CopyFields(c, (Component)pair.Value, map);
			copy.transform.position = position;
			// Only the z angle of the rotation is kept here, unlike Unity, which applies the full
			// rotation.
			copy.transform.eulerAngles = new Vector3(0f, 0f, rotation.zAngle());
			if (copy.activeInHierarchy) Engine.Activate(copy);
			return copy;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Destroying a component here marks its whole GameObject for destruction, unlike
			// Unity, which removes only that component.
			if (go != null) Engine.pendingDestroy.Add(go);
		}

		/// <summary>There is one scene, so nothing is unloaded.</summary>
		public static void DontDestroyOnLoad(Object target) { }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true;
		internal bool prefab;
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			objectName = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		internal bool activeInHierarchy
		{
			get { return active && !prefab && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		public Component GetComponentInChildren(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			foreach (Transform child in transform.children)
			{
				if (!child.gameObject.activeInHierarchy) continue;
				Component found = child.gameObject.GetComponentInChildren(type);
				if (found != null) return found;
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : class { return GetComponentInChildren(typeof(T)) as T; }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy && Engine.running) Engine.Activate(this);
			if (was && !activeInHierarchy) Engine.Untouch();
		}

		public bool CompareTag(string t) { return tag == t; }

		/// <summary>Active objects of the scene only.</summary>
		public static GameObject FindGameObjectWithTag(string t)
		{
			// A tag matching no active object gives null. Unity also returns null there, but
			// throws for a tag that is not defined, which this stub never does.
			return Engine.objects.FirstOrDefault(o => o.tag == t && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool isDestroyed { get { return gameObject.destroyed; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }

		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }

		public bool CompareTag(string t) { return gameObject.tag == t; }

		/// <summary>Called each time the object becomes active in the scene.</summary>
		internal virtual void OnActivate() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the method after the delay in game time, also while the object is inactive.</summary>
		public void Invoke(string methodName, float time)
		{
			Engine.Schedule(this, () => Engine.Send(this, methodName), time, methodName);
		}

		public void CancelInvoke() { Engine.Cancel(this, null); }

		public void CancelInvoke(string methodName) { Engine.Cancel(this, methodName); }

		public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		/// <summary>
		/// Here this acts as the local angle, since rotation adds the parents' z angles. In Unity,
		/// eulerAngles is in world space.
		/// </summary>
		public Vector3 eulerAngles;

		/// <summary>World position: the parent's position plus the local one.</summary>
		public Vector3 position
		{
			// Parent rotation and scale are ignored here, unlike Unity, where both change the
			// world position.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		float worldZ { get { return eulerAngles.z + (parentT == null ? 0f : parentT.worldZ); } }

		public Quaternion rotation { get { return Quaternion.FromZ(worldZ); } }

		public Quaternion localRotation { get { return Quaternion.FromZ(eulerAngles.z); } }

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 world = position;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Transform GetChild(int index) { return children[index]; }
	}
}
