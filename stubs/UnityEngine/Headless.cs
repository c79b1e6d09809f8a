// Part of the Unity stand-in: the headless player loop that Unity itself would run. It keeps the scene's objects,
// sends the MonoBehaviour messages in Unity's order (Awake, OnEnable, Start, Update, LateUpdate, OnDisable,
// OnDestroy, OnApplicationPause), runs coroutines and Invoke, destroys objects at the end of the frame and loads
// the scenes that the host registered. The host (example/ or a test) calls RegisterScene, LoadScene and RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Headless
	{
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<GameObject> pendingRefresh = new List<GameObject>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static int suspendDepth;
		static string pendingScene;

		/// <summary>Per-frame updaters of other stand-ins (DOTween), called after LateUpdate with (deltaTime, unscaledDeltaTime).</summary>
		internal static event Action<float, float> FrameUpdaters;

		/// <summary>Called by Reset so that other stand-ins drop their state.</summary>
		internal static event Action ResetHooks;

		internal static bool BuildingAsset { get; set; }

		/// <summary>Exceptions that game code threw inside a Unity message or coroutine (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static string ActiveSceneName { get; private set; } = "";

		public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }

		/// <summary>Loads a registered scene at once (the host's first load).</summary>
		public static void LoadScene(string name)
		{
			pendingScene = null;
			foreach (GameObject root in roots.ToArray())
			{
				if (!root.dontDestroyOnLoad) DestroyNow(root);
			}
			ActiveSceneName = name;
			Action build;
			if (!sceneBuilders.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			suspendDepth++;
			try { build(); }
			finally { Resume(); }
		}

		internal static void RequestSceneLoad(string name) { pendingScene = name; }

		/// <summary>Destroys everything, stops all coroutines and tweens and resets Time: a fresh start for a test.</summary>
		public static void Reset()
		{
			foreach (GameObject root in roots.ToArray()) DestroyNow(root);
			roots.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingRefresh.Clear();
			pendingScene = null;
			suspendDepth = 0;
			Exceptions.Clear();
			Time.ResetClock();
			ResetHooks?.Invoke();
		}

		/// <summary>Runs one frame of the player loop, advancing Time by deltaTime seconds.</summary>
		public static void RunFrame(float deltaTime)
		{
			// Time moves only by the deltaTime the host passes in, never by the real clock as
			// Unity's does, so the same calls give the same frame times on every run.
			Time.Advance(deltaTime);
			List<MonoBehaviour> behaviours = LiveBehaviours().ToList();
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.started || !IsRunning(b)) continue;
				b.started = true;
				MethodInfo pause = Find(b.GetType(), "OnApplicationPause");
				if (pause != null) Invoke(b, pause, new object[] { false });
				object result = Call(b, "Start");
				if (result is IEnumerator routine) StartCoroutine(b, routine);
			}
			foreach (MonoBehaviour b in behaviours) if (b.started && IsRunning(b)) Call(b, "Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour b in behaviours) if (b.started && IsRunning(b)) Call(b, "LateUpdate");
			FrameUpdaters?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
			RunCoroutines(true);
			RunDestroyQueue();
			if (pendingScene != null) LoadScene(pendingScene);
			PlayerPrefs.Flush();
		}

		/// <summary>Runs frames of the given step until the given number of seconds has passed.</summary>
		public static void Run(float seconds, float step = 1f / 30f)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += step) RunFrame(Math.Min(step, seconds - t));
		}

		/// <summary>What Unity sends when the app goes to the background (true) or comes back (false).</summary>
		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in LiveBehaviours().ToList())
			{
				MethodInfo m = Find(b.GetType(), "OnApplicationPause");
				if (m != null && IsRunning(b)) Invoke(b, m, new object[] { paused });
			}
			PlayerPrefs.Flush();
		}

		/// <summary>Every scene object, in hierarchy order.</summary>
		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject root in roots.ToArray())
			{
				foreach (GameObject go in Walk(root)) yield return go;
			}
		}

		static IEnumerable<GameObject> Walk(GameObject go)
		{
			if (go.destroyed) yield break;
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
			{
				foreach (GameObject g in Walk(child.gameObjectRef)) yield return g;
			}
		}

		static IEnumerable<MonoBehaviour> LiveBehaviours()
		{
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b) yield return b;
			}
		}

		static bool IsRunning(MonoBehaviour b) { return !b.destroyed && b.enabledState && b.gameObjectRef != null && b.gameObjectRef.activeInHierarchy; }

		#region hierarchy

		internal static void Register(GameObject go)
		{
			if (!go.isAsset) roots.Add(go);
		}

		internal static int RootIndex(Transform t) { return roots.IndexOf(t.gameObjectRef); }

		internal static void Reparent(Transform t, Transform newParent)
		{
			Transform old = t.parent;
			if (old != null) old.children.Remove(t);
			else roots.Remove(t.gameObjectRef);
			t.SetParentRaw(newParent);
			if (newParent != null) newParent.children.Add(t);
			else if (!t.gameObjectRef.isAsset) roots.Add(t.gameObjectRef);
		}

		/// <summary>Brings the messages of a changed object's subtree in line with its active/enabled state.</summary>
		internal static void Refresh(GameObject go)
		{
			if (go == null || go.isAsset) return;
			if (suspendDepth > 0)
			{
				pendingRefresh.Add(go);
				return;
			}
			foreach (GameObject g in Walk(go).ToList())
			{
				bool live = g.activeInHierarchy;
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.destroyed) continue;
					if (live && !b.awoken)
					{
						b.awoken = true;
						Call(b, "Awake");
					}
					if (b.destroyed || g.destroyed) continue;
					bool shouldBeEnabled = g.activeInHierarchy && b.enabledState;
					if (shouldBeEnabled && !b.onEnableCalled)
					{
						b.onEnableCalled = true;
						Call(b, "OnEnable");
					}
					else if (!shouldBeEnabled && b.onEnableCalled)
					{
						b.onEnableCalled = false;
						Call(b, "OnDisable");
					}
				}
			}
		}

		static void Resume()
		{
			if (--suspendDepth > 0) return;
			List<GameObject> pending = pendingRefresh.ToList();
			pendingRefresh.Clear();
			foreach (GameObject go in pending) Refresh(go);
		}

		#endregion

		#region instantiate

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObjectRef;
			// Anything that is neither a GameObject nor a component comes back as the same
			// instance here, whereas Unity's Instantiate returns a new copy of it, such as a
			// copied ScriptableObject.
			if (source == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			suspendDepth++;
			GameObject copy;
			try
			{
				bool wasBuildingAsset = BuildingAsset;
				BuildingAsset = false;
				copy = CopyHierarchy(source, map);
				BuildingAsset = wasBuildingAsset;
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
				{
					if (pair.Key is Component from && !(from is Transform)) SerializedCopy.CopyFields(from, (Component)pair.Value, map);
				}
				copy.name = source.name + "(Clone)";
				if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
				Refresh(copy);
			}
			finally { Resume(); }
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelfState = source.activeSelfState;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			RectTransform from = (RectTransform)source.transform, to = (RectTransform)copy.transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			to.anchorMin = from.anchorMin;
			to.anchorMax = from.anchorMax;
			to.pivot = from.pivot;
			to.sizeDelta = from.sizeDelta;
			map[from] = to;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				if (c is Behaviour b) ((Behaviour)cc).enabledState = b.enabledState;
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyHierarchy(child.gameObjectRef, map);
				Reparent(childCopy.transform, copy.transform);
			}
			return copy;
		}

		#endregion

		#region destroy

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj is GameObject go && go.isAsset || obj is Component c && c.gameObjectRef != null && c.gameObjectRef.isAsset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void RunDestroyQueue()
		{
			foreach (KeyValuePair<Object, float> entry in destroyQueue.ToList())
			{
				if (entry.Value > Time.time + 1e-5f) continue;
				destroyQueue.Remove(entry);
				DestroyNow(entry.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				List<GameObject> all = Walk(go).ToList();
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour b) SendDestroyMessages(b);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
			}
			else if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			}
			else if (obj is Component component)
			{
				if (component is MonoBehaviour b) SendDestroyMessages(b);
				component.destroyed = true;
				component.gameObjectRef?.components.Remove(component);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void SendDestroyMessages(MonoBehaviour b)
		{
			if (b.destroyed) return;
			if (b.onEnableCalled)
			{
				b.onEnableCalled = false;
				Call(b, "OnDisable");
			}
			if (b.awoken) Call(b, "OnDestroy");
		}

		#endregion

		#region coroutines and invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.gameObjectRef == null || !owner.gameObjectRef.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in coroutines.ToList()) if (c.owner == (object)owner && match(c)) c.done = true;
			coroutines.RemoveAll(c => c.done);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed || c.owner.gameObjectRef == null || !c.owner.gameObjectRef.activeInHierarchy)
				{
					c.done = true;
					continue;
				}
				if ((c.waitFor is WaitForEndOfFrame) != endOfFrame) continue;
				if (c.IsReady()) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void Step(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Report(e);
					c.done = true;
					return;
				}
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.Wait(current);
				return;
			}
			c.done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay, float repeatRate)
		{
			invokes.Add(new InvokeEntry { owner = owner, methodName = methodName, time = Time.time + delay, repeatRate = repeatRate });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string methodName)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (methodName == null || i.methodName == methodName));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry entry in invokes.ToList())
			{
				if (entry.owner.destroyed)
				{
					invokes.Remove(entry);
					continue;
				}
				if (entry.time > Time.time + 1e-5f || !invokes.Contains(entry)) continue;
				if (entry.repeatRate > 0f) entry.time += entry.repeatRate;
				else invokes.Remove(entry);
				// A method name that the owner does not have is skipped here without a message,
				// whereas Unity logs an error that the invoked method couldn't be called.
				Call(entry.owner, entry.methodName);
			}
		}

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time, repeatRate;
		}

		#endregion

		#region messages

		static MethodInfo Find(Type type, string methodName)
		{
			string key = type.FullName + "::" + methodName;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
			}
			methodCache[key] = m;
			return m;
		}

		/// <summary>Calls a parameterless method by name, as Unity sends a message; exceptions are logged.</summary>
		internal static object Call(Component target, string methodName)
		{
			MethodInfo m = Find(target.GetType(), methodName);
			if (m == null || m.GetParameters().Length != 0) return null;
			return Invoke(target, m, null);
		}

		static object Invoke(Component target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
				return null;
			}
		}

		static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		#endregion
	}
}
