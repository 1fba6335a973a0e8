using System;

/// <summary>
/// The date from the game's time server, asked through HTMLReader at $GAME_TIME_URL (default
/// http://127.0.0.1:5080/). Today is the date of the last successful answer.
/// </summary>
public class ServerManager : Singleton<ServerManager>
{
	// Before any answer, the device's date.
	private DateTime m_Today = DateTime.Today;

	public DateTime Today
	{
		get { return m_Today; }
	}

	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
	}

	/// <summary>
	/// Asks the server (the request blocks until it answers or fails) and calls back with whether
	/// the answer was a date; an unreachable server gives false and leaves Today unchanged.
	/// </summary>
	public void UpdateDateTimeFromServer(Action<bool> i_Callback)
	{
		string l_Url = Environment.GetEnvironmentVariable("GAME_TIME_URL");
		if (string.IsNullOrEmpty(l_Url))
		{
			l_Url = "http://127.0.0.1:5080/";
		}

		bool l_Valid = false;
		HTMLReader l_Reader = new HTMLReader();
		l_Reader.OnResponse = (DateTime i_Time) =>
		{
			l_Valid = i_Time != DateTime.MinValue;
			if (l_Valid)
			{
				m_Today = i_Time.Date;
			}
		};
		l_Reader.GetLocalTime(l_Url);

		Debuger.Log("[server] " + l_Url + (l_Valid ? " today is " + m_Today.ToString("yyyy-MM-dd") : " gave no date"));
		if (i_Callback != null)
		{
			i_Callback(l_Valid);
		}
	}
}
