// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour): a
// plain replacement that keeps objects, their components and active state in memory and lets the
// frame loop in EngineHost call their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		internal int instanceId = nextId++;
		internal bool destroyed;
		internal bool dontDestroyOnLoad;
		string objectName = string.Empty;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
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
			return other is Object o ? this == o : (other == null && IsNull(this));
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			// This gives the short type name, as in "Cube (GameObject)". Unity prints the full
			// name with its namespace, as in "Cube (UnityEngine.GameObject)".
			return name + " (" + GetType().Name + ")";
		}

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = nextId++;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			EngineHost.ScheduleDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				// Called on a child object or on a child's component, this marks the root of its
				// hierarchy. Unity applies DontDestroyOnLoad only to root objects and logs a
				// warning for any other.
				go.transform.root.gameObject.dontDestroyOnLoad = true;
			}
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsAssignableFrom(typeof(GameObject)))
				{
					return go;
				}
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c))
					{
						return c;
					}
				}
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (go.activeInHierarchy)
				{
					// Only components are collected, so FindObjectsOfType<GameObject>() gives an
					// empty array here. Unity returns every active GameObject.
					foreach (Component c in go.components)
					{
						if (c is T t)
						{
							found.Add(t);
						}
					}
				}
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isAsset;
		bool active = true;
		int layerValue;

		/// <summary>
		/// This is a plain field, so any string is kept. Unity's tag setter throws for a tag that
		/// is not defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			isAsset = EngineHost.buildingAsset;
			components.Add(new Transform { gameObject = this });
			EngineHost.Register(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer
		{
			get { return layerValue; }
			// Any int is stored. Unity rejects a layer outside 0 to 31 with an error.
			set { layerValue = value; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!active || destroyed)
				{
					return false;
				}
				Transform parent = transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			active = value;
			EngineHost.ActiveChanged(this, wasActive);
		}

		internal void SetActiveSilently(bool value)
		{
			active = value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			EngineHost.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t && !c.destroyed)
				{
					return t;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t && !c.destroyed)
				{
					found.Add(t);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, found, includeInactive);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.components)
			{
				if (c is T t && !c.destroyed)
				{
					found.Add(t);
				}
			}
			foreach (Transform child in go.transform.children)
			{
				Collect(child.gameObject, found, includeInactive);
			}
		}

		public T GetComponentInParent<T>()
		{
			Transform t = transform;
			while (t != null)
			{
				if (t.gameObject.activeInHierarchy)
				{
					T found = t.gameObject.GetComponent<T>();
					if (found != null)
					{
						return found;
					}
				}
				t = t.parent;
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null)
		{
			EngineHost.SendMessage(this, methodName, value == null ? new object[0] : new object[] { value });
		}

		/// <summary>
		/// A name without "/" matches any active object of that name; with "/" it is a path from a
		/// root object, as in Unity.
		/// </summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject go in EngineHost.SceneObjects())
				{
					if (go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy)
					{
						Transform found = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
						if (parts.Length == 1)
						{
							return go;
						}
						if (found != null && found.gameObject.activeInHierarchy)
						{
							return found.gameObject;
						}
					}
				}
				return null;
			}
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
			internal set { owner = value; }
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

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return owner.GetComponentInParent<T>();
		}
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
				{
					return;
				}
				enabledValue = value;
				EngineHost.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool enabledCalled;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = EngineHost.FindMethod(GetType(), methodName, 0);
			return StartCoroutine((IEnumerator)method.Invoke(this, null));
		}

		public void StopAllCoroutines()
		{
			EngineHost.StopAllCoroutines(this);
		}

		public void Invoke(string methodName, float time)
		{
			EngineHost.Invoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.Invoke(this, methodName, time, repeatRate);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	/// <summary>
	/// Copies a GameObject hierarchy with its components, as Instantiate does, and points every
	/// reference inside the copy that led into the original hierarchy at its counterpart.
	/// </summary>
	static class Cloner
	{
		public static Object Clone(Object original)
		{
			GameObject root = original as GameObject ?? (original as Component)?.gameObject;
			if (root == null)
			{
				return original.ShallowCopy();
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasAsset = EngineHost.buildingAsset;
			EngineHost.buildingAsset = false;
			GameObject copy = CopyObject(root, null, map);
			EngineHost.buildingAsset = wasAsset;
			copy.name = root.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Value is Component c && !(c is Transform))
				{
					Remap(c, map);
				}
			}
			copy.transform.SetParent(null, false);
			copy.transform.localPosition = root.transform.position;
			copy.transform.localRotation = root.transform.rotation;
			EngineHost.Instantiated(copy);
			return map[original];
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.layer = source.layer;
			go.tag = source.tag;
			go.SetActiveSilently(source.activeSelf);
			map[source] = go;
			Transform t = go.transform;
			map[source.transform] = t;
			t.SetParent(parent, false);
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				// MemberwiseClone copies every field, private and non-serialized ones included.
				// Class-typed fields other than engine objects, arrays and generic lists are
				// copied by reference, so the original and the clone share them. Unity's
				// Instantiate copies only serialized fields, deep-copies serializable classes, and
				// leaves other fields at their constructor values.
				Component cc = (Component)c.ShallowCopy();
				cc.gameObject = go;
				if (cc is MonoBehaviour mb)
				{
					mb.awoken = mb.started = mb.enabledCalled = false;
				}
				cc.destroyed = false;
				go.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children.ToArray())
			{
				CopyObject(child.gameObject, t, map);
			}
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type type = c.GetType(); type != null && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "owner")
					{
						continue;
					}
					object value = f.GetValue(c);
					if (value is Object o)
					{
						if (map.TryGetValue(o, out Object mapped))
						{
							f.SetValue(c, mapped);
						}
					}
					else if (value is Array array)
					{
						Array copyArray = (Array)array.Clone();
						for (int i = 0; i < copyArray.Length; i++)
						{
							if (copyArray.GetValue(i) is Object e && map.TryGetValue(e, out Object me))
							{
								copyArray.SetValue(me, i);
							}
						}
						f.SetValue(c, copyArray);
					}
					else if (value is IList list && value.GetType().IsGenericType)
					{
						IList copyList = (IList)Activator.CreateInstance(value.GetType());
						foreach (object e in list)
						{
							copyList.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
						}
						f.SetValue(c, copyList);
					}
				}
			}
		}
	}
}
