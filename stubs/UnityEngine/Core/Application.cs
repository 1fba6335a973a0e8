// Stands in for UnityEngine.Application, Debug and PlayerPrefs.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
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

		/// <summary>
		/// Only prints the URL, where Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine($"[url] {url}");
		// Sends OnApplicationQuit, as the engine does before it closes; the host runs on.
		public static void Quit()
		{
			foreach (MonoBehaviour l_Behaviour in Player.s_Behaviours.Where(i_Behaviour => !i_Behaviour.m_Destroyed).ToArray())
			{
				Player.Send(l_Behaviour, "OnApplicationQuit");
			}
			Console.WriteLine("[quit]");
		}

		// Writes a blank (black) PNG of the screen's size into persistentDataPath: nothing is drawn.
		public static void CaptureScreenshot(string filename)
		{
			string l_Path = Path.Combine(persistentDataPath, filename);
			MemoryStream l_Pixels = new MemoryStream();
			using (ZLibStream l_Zip = new ZLibStream(l_Pixels, CompressionLevel.Fastest, true))
			{
				// One filter byte and three bytes of RGB a pixel, each row.
				l_Zip.Write(new byte[Screen.height * (Screen.width * 3 + 1)]);
			}
			using (BinaryWriter l_File = new BinaryWriter(File.Create(l_Path)))
			{
				l_File.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
				Chunk(l_File, "IHDR", [.. BitConverter.GetBytes(BinaryPrimitives.ReverseEndianness(Screen.width)), .. BitConverter.GetBytes(BinaryPrimitives.ReverseEndianness(Screen.height)), 8, 2, 0, 0, 0]);
				Chunk(l_File, "IDAT", l_Pixels.ToArray());
				Chunk(l_File, "IEND", []);
			}
			Console.WriteLine($"[screenshot] {l_Path}");
		}

		// Length, type, data and the CRC-32 of type and data, as PNG lays out a chunk.
		static void Chunk(BinaryWriter i_File, string i_Type, byte[] i_Data)
		{
			byte[] l_Chunk = [.. Encoding.ASCII.GetBytes(i_Type), .. i_Data];
			uint l_Crc = 0xFFFFFFFF;
			foreach (byte l_Byte in l_Chunk)
			{
				l_Crc ^= l_Byte;
				for (int i = 0; i < 8; i++)
				{
					l_Crc = (l_Crc >> 1) ^ (0xEDB88320 & (0u - (l_Crc & 1)));
				}
			}
			i_File.Write(BinaryPrimitives.ReverseEndianness(i_Data.Length));
			i_File.Write(l_Chunk);
			i_File.Write(BinaryPrimitives.ReverseEndianness(~l_Crc));
		}

		internal static void Log(LogType i_Type, string i_Text, string i_StackTrace)
		{
			Console.WriteLine(i_Type == LogType.Log ? i_Text : $"{i_Type}: {i_Text}{(i_StackTrace == "" ? "" : "\n" + i_StackTrace)}");
			logMessageReceived?.Invoke(i_Text, i_StackTrace, i_Type);
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Debug.Log, LogWarning and LogError pass an empty stack trace to logMessageReceived,
		/// where Unity by default passes the calling script's trace.
		/// </summary>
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
