using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in keeps one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test drives the game as the host does, on a save folder of its own, and leaves no object
/// behind. Errors and exceptions the game logs are collected in m_Errors.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly Host m_Host = new Host(TextWriter.Null);
	protected readonly string m_SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> m_Errors = new List<string>();

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA", m_SaveFolder);
		Application.logMessageReceived += OnLog;
	}

	void OnLog(string i_Condition, string i_Stack, LogType i_Type)
	{
		if(i_Type == LogType.Error || i_Type == LogType.Exception)
		{
			m_Errors.Add(i_Condition + "\n" + i_Stack);
		}
	}

	/// <summary>
	/// The game logged no error nor exception (the first is shown whole).
	/// </summary>
	protected void AssertNoErrors()
	{
		Assert.True(m_Errors.Count == 0, m_Errors.Count == 0 ? "" : m_Errors.Count + " errors, the first: " + m_Errors[0]);
	}

	/// <summary>
	/// Starts the game from its first scene and runs until the selector is up.
	/// </summary>
	protected void Boot()
	{
		m_Host.Boot();
		m_Host.Wait(1f);
	}

	/// <summary>
	/// Quits the game and starts it again on the same save.
	/// </summary>
	protected void Restart()
	{
		Host.Clear();
		Boot();
	}

	/// <summary>
	/// Host commands, one a line.
	/// </summary>
	protected void Run(string i_Commands)
	{
		foreach(string l_Line in i_Commands.Split('\n'))
		{
			m_Host.Execute(l_Line);
		}
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		Host.Clear();
		Time.timeScale = 1f;
		if(Directory.Exists(m_SaveFolder))
		{
			Directory.Delete(m_SaveFolder, true);
		}
	}
}
