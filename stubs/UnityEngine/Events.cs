// Stand-in for Unity's events: listeners called in the order they were added.
using System;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	public abstract class UnityEventBase<TAction> where TAction : Delegate
	{
		/// <summary>
		/// Only runtime listeners exist here; Unity's events also call persistent listeners set up
		/// in the Inspector.
		/// </summary>
		protected TAction calls;
		public void AddListener(TAction call) => calls = (TAction)Delegate.Combine(calls, call);
	}

	public class UnityEvent : UnityEventBase<UnityAction>
	{
		public void Invoke() => calls?.Invoke();
	}

	public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
	{
		public void Invoke(T0 arg0) => calls?.Invoke(arg0);
	}

	public class UnityEvent<T0, T1> : UnityEventBase<UnityAction<T0, T1>>
	{
		public void Invoke(T0 arg0, T1 arg1) => calls?.Invoke(arg0, arg1);
	}

	public class UnityEvent<T0, T1, T2> : UnityEventBase<UnityAction<T0, T1, T2>>
	{
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) => calls?.Invoke(arg0, arg1, arg2);
	}
}
