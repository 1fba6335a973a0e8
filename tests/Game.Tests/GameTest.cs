using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DRAVATRO_LayerWindow;
using TMPro;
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
		// Nobody answers there: a hatched dragon's daily check in Nurture ends on the no-connection
		// popup. Tests of the daily reward point it at a time server of their own.
		Environment.SetEnvironmentVariable("GAME_TIME_URL", "http://127.0.0.1:9/");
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

	/// <summary>
	/// Into Nurture with Braebyrn already hatched: the no-connection popup is closed and the HUD's
	/// intro ends (its Animation Event sent by hand).
	/// </summary>
	protected void EnterNurture()
	{
		Boot();
		DragonManager.Instance.CurrentDragon.m_Hatched = true;
		Run("send ChooseCharacterWindow OnDragonSelect Braebyrn\nwait 1\nsend MessagePopup OnClick_Resume\nwait 0.5\nsend HUDWindow ActivateFinish");
	}

	/// <summary>
	/// A loopback port nobody listens on, for a time server of the test's own.
	/// </summary>
	protected static int FreePort()
	{
		TcpListener l_Listener = new TcpListener(IPAddress.Loopback, 0);
		l_Listener.Start();
		int l_Port = ((IPEndPoint)l_Listener.LocalEndpoint).Port;
		l_Listener.Stop();
		return l_Port;
	}

	protected static Window Open(WindowID.ID i_ID)
	{
		return WindowManager.Instance.GetWindow(i_ID);
	}

	protected static string Text(string i_Object)
	{
		return Host.Find(i_Object).GetComponent<TextMeshProUGUI>().text;
	}

	/// <summary>
	/// What the game and the stand-ins print while the commands run.
	/// </summary>
	protected string Printed(string i_Commands)
	{
		return Printed(() => Run(i_Commands));
	}

	protected static string Printed(Action i_Do)
	{
		TextWriter l_Old = Console.Out;
		StringWriter l_Out = new StringWriter();
		Console.SetOut(l_Out);
		try
		{
			i_Do();
		}
		finally
		{
			Console.SetOut(l_Old);
		}
		return l_Out.ToString();
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		Host.Clear();
		Environment.SetEnvironmentVariable("GAME_TIME_URL", null);
		Time.timeScale = 1f;
		if(Directory.Exists(m_SaveFolder))
		{
			Directory.Delete(m_SaveFolder, true);
		}
	}
}
