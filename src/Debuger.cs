/*
 * Thin static wrappers that pass messages to Unity's Debug log.
 */
using UnityEngine;

public static class Debuger
{
	public static void Log(string i_Message)
	{
		Debug.Log(i_Message);
	}

	public static void Warning(string i_Message)
	{
		Debug.LogWarning(i_Message);
	}
}
