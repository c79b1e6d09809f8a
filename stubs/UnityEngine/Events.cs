// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvents holding runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	/// <summary>A call stored in the scene or prefab (set up in Unity's inspector): a method of a target object.</summary>
	[Serializable]
	public sealed class PersistentCall
	{
		public Object target;
		public string methodName;

		internal void Invoke()
		{
			if (target == null) return;
			// Only parameterless methods are found here, while Unity's inspector calls can also
			// pass a fixed argument or the event's own argument to the method they name.
			System.Reflection.MethodInfo m = target.GetType().GetMethod(methodName, Type.EmptyTypes);
			try { m.Invoke(target, null); }
			catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

		protected void InvokePersistentCalls() { foreach (PersistentCall call in persistentCalls.ToArray()) call.Invoke(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void RemoveListener(UnityAction call) { listeners.Remove(call); }

		public void Invoke()
		{
			InvokePersistentCalls();
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

		public void Invoke(T0 arg0)
		{
			InvokePersistentCalls();
			foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
		}
	}
}
