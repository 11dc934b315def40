using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// The game's message bus. Listeners are kept per message, each under the target object and id
/// it was added with; adding the same message, target and id again replaces the listener, and
/// remove takes the same three values. The id is the listener's priority: a message reaches
/// higher ids first, and equal ids in the order they were added.
/// </summary>
public static class MessageManger
{
	private class Listener
	{
		public CallFun fun;
		public GameObject target;
		public int id;
	}

	private static readonly Dictionary<string, List<Listener>> listeners = new Dictionary<string, List<Listener>>();

	public static void addMessage(string msg, CallFun fun, GameObject target = null, int id = 100000)
	{
		lock (listeners)
		{
			List<Listener> list;
			if (!listeners.TryGetValue(msg, out list))
			{
				list = new List<Listener>();
				listeners[msg] = list;
			}
			Listener old = list.Find(l => (object)l.target == target && l.id == id);
			if (old != null)
				old.fun = fun;
			else
			{
				int at = list.FindIndex(l => l.id < id);
				list.Insert(at < 0 ? list.Count : at, new Listener { fun = fun, target = target, id = id });
			}
		}
	}

	public static void remove(string msg, GameObject target = null, int id = 100000)
	{
		lock (listeners)
		{
			List<Listener> list;
			if (listeners.TryGetValue(msg, out list))
				list.RemoveAll(l => (object)l.target == target && l.id == id);
		}
	}

	/// <summary>
	/// Whether the calling class already listens to the message. A view asks it so that it adds
	/// its listeners once, however often it is loaded; listeners of other classes don't count, nor
	/// listeners whose target object is gone.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static bool hasMessage(string msg)
	{
		Type caller = owner(new StackFrame(1).GetMethod().DeclaringType);
		lock (listeners)
		{
			List<Listener> list;
			return listeners.TryGetValue(msg, out list)
				&& list.Exists(l => ((object)l.target == null || l.target != null) && owner(l.fun.Method.DeclaringType) == caller);
		}
	}

	/// <summary>
	/// The class a method belongs to, taking a lambda's compiler-made class as its outer one.
	/// </summary>
	private static Type owner(Type type)
	{
		while (type.DeclaringType != null)
			type = type.DeclaringType;
		return type;
	}

	/// <summary>
	/// Calls every listener of the message with the arguments. A listener whose target object has
	/// been destroyed is dropped instead.
	/// </summary>
	public static void sendMessage(string msg, params object[] args)
	{
		Listener[] calls;
		lock (listeners)
		{
			List<Listener> list;
			if (!listeners.TryGetValue(msg, out list))
				return;
			list.RemoveAll(l => (object)l.target != null && l.target == null);
			calls = list.ToArray();
		}
		foreach (Listener l in calls)
			l.fun(args);
	}
}
