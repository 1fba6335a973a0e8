// Stands in for UnityEngine.Application, Debug and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		// $GAME_DATA, read each time (tests change it), else save/ beside the program.
		public static string persistentDataPath
		{
			get
			{
				string l_Path = Environment.GetEnvironmentVariable("GAME_DATA");
				l_Path = string.IsNullOrEmpty(l_Path) ? Path.Combine(AppContext.BaseDirectory, "save") : l_Path;
				Directory.CreateDirectory(l_Path);
				return l_Path;
			}
		}

		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		public static void OpenURL(string url) => Console.WriteLine($"[url] {url}");
		public static void Quit() => Console.WriteLine("[quit]");

		internal static void Log(LogType i_Type, string i_Text, string i_StackTrace)
		{
			Console.WriteLine(i_Type == LogType.Log ? i_Text : $"{i_Type}: {i_Text}{(i_StackTrace == "" ? "" : "\n" + i_StackTrace)}");
			logMessageReceived?.Invoke(i_Text, i_StackTrace, i_Type);
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Application.Log(LogType.Log, Text(message), "");
		public static void LogWarning(object message) => Application.Log(LogType.Warning, Text(message), "");
		public static void LogError(object message) => Application.Log(LogType.Error, Text(message), "");
		public static void LogException(Exception exception) => Application.Log(LogType.Exception, $"{exception.GetType().Name}: {exception.Message}", exception.StackTrace ?? "");

		static string Text(object i_Message) => i_Message?.ToString() ?? "Null";
	}

	// Kept in prefs.json in persistentDataPath, written at every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> s_Ints;
		static string s_File;

		static Dictionary<string, int> Values
		{
			get
			{
				string l_File = Path.Combine(Application.persistentDataPath, "prefs.json");
				if (l_File != s_File)
				{
					s_File = l_File;
					s_Ints = File.Exists(l_File) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(l_File)) : new Dictionary<string, int>();
				}
				return s_Ints;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Values.GetValueOrDefault(key, defaultValue);

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static void Save() => File.WriteAllText(Path.Combine(Application.persistentDataPath, "prefs.json"), JsonSerializer.Serialize(Values));
	}
}
