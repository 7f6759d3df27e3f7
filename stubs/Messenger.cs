// Stands in for the Messenger message transport: listeners by name, called on broadcast.
using System;
using System.Collections.Generic;

public static class Messenger
{
	static readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	public static void AddListener<T>(string name, Callback<T> handler)
	{
		listeners.TryGetValue(name, out Delegate d);
		listeners[name] = Delegate.Combine(d, handler);
	}

	public static void RemoveListener<T>(string name, Callback<T> handler)
	{
		if (listeners.TryGetValue(name, out Delegate d)) listeners[name] = Delegate.Remove(d, handler);
	}

	public static void Broadcast<T>(string name, T arg)
	{
		if (listeners.TryGetValue(name, out Delegate d) && d != null) ((Callback<T>)d)(arg);
	}

	/// <summary>Drops the listeners whose target object has been destroyed.</summary>
	public static void Cleanup()
	{
		foreach (string name in new List<string>(listeners.Keys))
		{
			Delegate kept = null;
			if (listeners[name] != null)
				foreach (Delegate d in listeners[name].GetInvocationList())
					if (!(d.Target is UnityEngine.Object o) || o) kept = Delegate.Combine(kept, d);
			listeners[name] = kept;
		}
	}
}
