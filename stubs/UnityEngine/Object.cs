// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: just enough of
// Unity's rules (hierarchy, components, life cycle, destroyed objects comparing equal to null, a destroyed component
// throwing MissingReferenceException when used) for the game's scripts to run headless. The frame loop that drives
// them is UnityEngine.Headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public class Object
	{
		static int nextInstanceId = 1;
		readonly int instanceId = nextInstanceId++;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }

		public int GetInstanceID() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		/// <summary>As the engine does when a script uses a destroyed object (a tween left over from the last scene).</summary>
		internal void ThrowIfDestroyed()
		{
			if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		public override int GetHashCode() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Headless.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			Headless.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObjectRef;
			if (go != null) go.transform.root.gameObjectRef.dontDestroyOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Headless.Clone(original, null, false, null, null); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Headless.Clone(original, parent, worldPositionStays, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Headless.Clone(original, null, false, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Headless.Clone(original, parent, false, position, rotation);
		}

		public static Object Instantiate(Object original) { return Headless.Clone(original, null, false, null, null); }

		public static Object Instantiate(Object original, Transform parent) { return Headless.Clone(original, parent, false, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Headless.Clone(original, null, false, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Headless.Clone(original, parent, false, position, rotation);
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Headless.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				else found.AddRange(go.components.Where(c => type.IsInstanceOfType(c)));
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool activeSelfState = true;
		internal bool isAsset;
		internal bool dontDestroyOnLoad;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Headless.BuildingAsset;
			// Every object here gets a RectTransform as its transform, whereas a GameObject made
			// with new in Unity gets a plain Transform.
			transformComponent = new RectTransform();
			Attach(transformComponent);
			Headless.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		internal void Attach(Component c)
		{
			c.gameObjectRef = this;
			components.Add(c);
		}

		public Transform transform { get { return transformComponent; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfState; } }

		public bool activeInHierarchy
		{
			get { return !isAsset && !destroyed && activeSelfState && (transformComponent.parent == null || transformComponent.parent.gameObjectRef.activeInHierarchy); }
		}

		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws when code sets a tag that is
		/// not defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public void SetActive(bool value)
		{
			if (activeSelfState == value) return;
			activeSelfState = value;
			Headless.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transformComponent;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (needed != null && GetComponent(needed) == null) AddComponent(needed);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Headless.Refresh(this);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }

		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(transformComponent, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObjectRef.activeInHierarchy && !t.gameObjectRef.isAsset) return;
			found.AddRange(t.gameObjectRef.GetComponents<T>());
			foreach (Transform child in t.children.ToArray()) Collect(child, includeInactive, found);
		}

		public T GetComponentInParent<T>()
		{
			// The walk does not skip inactive objects, whereas Unity's GetComponentInParent
			// without includeInactive ignores components on inactive GameObjects.
			for (Transform t = transformComponent; t != null; t = t.parent)
			{
				T c = t.gameObjectRef.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Headless.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (name.Contains("/") ? go.transform.GetPath().EndsWith(name) : go.name == name) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectRef;

		public GameObject gameObject { get { ThrowIfDestroyed(); return gameObjectRef; } }

		public Transform transform { get { ThrowIfDestroyed(); return gameObjectRef?.transform; } }

		public override string name { get { return gameObjectRef != null ? gameObjectRef.name : base.name; } set { if (gameObjectRef != null) gameObjectRef.name = value; else base.name = value; } }

		public T GetComponent<T>() { ThrowIfDestroyed(); return gameObjectRef.GetComponent<T>(); }

		public Component GetComponent(Type type) { ThrowIfDestroyed(); return gameObjectRef.GetComponent(type); }

		/// <summary>
		/// Unlike the two GetComponent methods above, this method and the ones below skip
		/// ThrowIfDestroyed, so a destroyed component raises no MissingReferenceException here, as
		/// it would in Unity.
		/// </summary>
		public T[] GetComponents<T>() { return gameObjectRef.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return gameObjectRef.GetComponentInParent<T>(); }

	}

	public class Behaviour : Component
	{
		internal bool enabledState = true;

		public bool enabled
		{
			get { return enabledState; }
			set
			{
				if (enabledState == value) return;
				enabledState = value;
				if (gameObject != null) Headless.Refresh(gameObject);
			}
		}

		public bool isActiveAndEnabled { get { return enabledState && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { return Headless.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			Coroutine c = Headless.StartCoroutine(this, (IEnumerator)Headless.Call(this, methodName));
			if (c != null) c.methodName = methodName;
			return c;
		}

		public void StopCoroutine(Coroutine routine) { Headless.StopCoroutines(this, c => c == routine); }

		public void StopCoroutine(IEnumerator routine) { Headless.StopCoroutines(this, c => c.root == routine); }

		public void StopCoroutine(string methodName) { Headless.StopCoroutines(this, c => c.methodName == methodName); }

		public void StopAllCoroutines() { Headless.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Headless.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Headless.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Headless.CancelInvokes(this, null); }

		public void CancelInvoke(string methodName) { Headless.CancelInvokes(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
