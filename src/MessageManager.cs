/*
 * Keeps one combined delegate per message name. Adding a listener grows it with Delegate.Combine,
 * and removing one shrinks it with Delegate.Remove. Broadcast casts it back to the callback type
 * that matches its argument count and invokes each listener in the order added.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Messages by name, with no argument or one. A broadcast reaches the listeners added before it.
/// </summary>
public static class MessageManager
{
	private static Dictionary<string, Delegate> m_Listeners = new Dictionary<string, Delegate>();

	public static void AddListener(string i_Message, MessageCallback i_Callback)
	{
		Add(i_Message, i_Callback);
	}

	public static void AddListener<T>(string i_Message, MessageCallback<T> i_Callback)
	{
		Add(i_Message, i_Callback);
	}

	public static void RemoveListener(string i_Message, MessageCallback i_Callback)
	{
		Remove(i_Message, i_Callback);
	}

	public static void RemoveListener<T>(string i_Message, MessageCallback<T> i_Callback)
	{
		Remove(i_Message, i_Callback);
	}

	public static void Broadcast(string i_Message)
	{
		Delegate l_Listeners;
		if(m_Listeners.TryGetValue(i_Message, out l_Listeners))
		{
			((MessageCallback)l_Listeners)();
		}
	}

	public static void Broadcast<T>(string i_Message, T i_Value)
	{
		Delegate l_Listeners;
		if(m_Listeners.TryGetValue(i_Message, out l_Listeners))
		{
			((MessageCallback<T>)l_Listeners)(i_Value);
		}
	}

	private static void Add(string i_Message, Delegate i_Callback)
	{
		Delegate l_Listeners;
		m_Listeners.TryGetValue(i_Message, out l_Listeners);
		// With no entry yet, Combine returns the callback alone. It throws if the name already
		// holds listeners of a different callback type, so each name keeps one signature.
		m_Listeners[i_Message] = Delegate.Combine(l_Listeners, i_Callback);
	}

	private static void Remove(string i_Message, Delegate i_Callback)
	{
		Delegate l_Listeners;
		if(m_Listeners.TryGetValue(i_Message, out l_Listeners))
		{
			l_Listeners = Delegate.Remove(l_Listeners, i_Callback);
			// Remove returns null after the last listener goes, so the name is dropped and a later
			// Broadcast finds nothing.
			if(l_Listeners == null)
			{
				m_Listeners.Remove(i_Message);
			}
			else
			{
				m_Listeners[i_Message] = l_Listeners;
			}
		}
	}
}
