// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): objects in a scene, their components, Destroy and Instantiate.
// Written from how the app's scripts and the host call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Marks a non-public field that Instantiate copies, as the engine serializes it.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	/// <summary>AddComponent adds the named component first when the object lacks it.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	public class UnassignedReferenceException : Exception
	{
	}

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string m_Name = string.Empty;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		/// <summary>False once destroyed, as the engine's null check.</summary>
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a;
			bool bNull = !b;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && !this;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj)
			{
				EngineHost.toDestroy.Add(obj);
			}
		}

		/// <summary>
		/// Clones a GameObject with its children and components. Fields are copied as the engine
		/// serializes them, and references into the copied tree point at the copies.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be cloned here, and passing a component throws
			// InvalidCastException, where Unity clones that component's GameObject and returns the
			// copied component.
			GameObject source = (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component)
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			clone.AwakeTree();
			return clone;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, source.transform.GetType());
			copy.tag = source.tag;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
			{
				copy.transform.Attach(parent);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
			{
				CloneTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
					{
						continue;
					}
					// Only UnityEngine.Object references into the copied tree and the elements of
					// arrays are remapped. A List or an instance of a nested serializable class
					// stays shared between the original and the clone, where Unity copies such
					// values.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out Object copy))
			{
				return copy;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copied = (Array)array.Clone();
				for (int i = 0; i < copied.Length; i++)
				{
					copied.SetValue(Remap(copied.GetValue(i), map), i);
				}
				return copied;
			}
			return value;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true;
		[NonSerialized] internal bool prefab;
		[NonSerialized] Transform m_Transform;

		public string tag = "Untagged";

		/// <summary>Giving typeof(RectTransform) makes it a UI object.</summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Type transformType = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform);
			m_Transform = (Transform)Activator.CreateInstance(transformType, true);
			Attach(m_Transform);
			EngineHost.objects.Add(this);
			foreach (Type type in components)
			{
				if (!typeof(Transform).IsAssignableFrom(type))
				{
					AddComponent(type);
				}
			}
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		/// <summary>Active itself, under active parents, and in the scene (not a prefab).</summary>
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.parent)
				{
					if (!t.gameObject.active || t.gameObject.destroyed)
					{
						return false;
					}
					if (t.parent == null && t.gameObject.prefab)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			active = value;
			if (value)
			{
				AwakeTree();
			}
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour b)
			{
				EngineHost.behaviours.Add(b);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
			{
				if (GetComponent(required.m_Type0) == null)
				{
					AddComponent(required.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (!EngineHost.loading && activeInHierarchy)
			{
				EngineHost.Awake(c);
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(m_Transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in t.gameObject.components)
			{
				if (c is T typed && !c.destroyed)
				{
					found.Add(typed);
				}
			}
			foreach (Transform child in t.children)
			{
				Collect(child, includeInactive, found);
			}
		}

		/// <summary>Calls Awake on the components of this tree that are active and not yet awake.</summary>
		internal void AwakeTree()
		{
			if (EngineHost.loading || !activeInHierarchy)
			{
				return;
			}
			foreach (Component c in components.ToArray())
			{
				EngineHost.Awake(c);
			}
			foreach (Transform child in m_Transform.children.ToArray())
			{
				child.gameObject.AwakeTree();
			}
		}

		/// <summary>An active object of the scene with that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.objects)
			{
				// Only the whole name is compared, where Unity's Find also takes a slash-separated
				// path from a parent to a child.
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.objects)
			{
				// A tag that no object carries just gives null here, where Unity throws when the
				// tag is not defined.
				if (go.tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			// Only the flag is stored, where Unity also calls OnEnable or OnDisable when the value
			// changes.
			set { m_Enabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(this, routine);
		}

		/// <summary>Starts the method of that name, which takes no argument.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int stepFrame;
		internal bool stepAtEnd;
	}

	public sealed class WaitForEndOfFrame
	{
	}
}
