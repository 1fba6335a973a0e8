using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using DRAVATRO_LayerWindow;
using UnityEngine;
using Xunit;

/// <summary>
/// The daily reward and the magic egg against the time server started here, and the
/// reminders set on pause. A new server day is an older stamp in the dragon's DailyInfo.
/// </summary>
public class DailyTests : GameTest, IDisposable
{
	readonly HttpListener m_Server;

	public DailyTests()
	{
		int l_Port = FreePort();
		m_Server = TimeServer.Start(l_Port);
		Environment.SetEnvironmentVariable("GAME_TIME_URL", "http://127.0.0.1:" + l_Port + "/");
	}

	void IDisposable.Dispose()
	{
		// Closed first, then the base Dispose clears the host, unsets GAME_TIME_URL and deletes
		// the save folder. Because this class lists IDisposable again, xUnit calls this explicit
		// method, so the base cleanup runs only through it.
		m_Server.Close();
		Dispose();
	}

	static bool BoardUp
	{
		// GetWindow gives null for a closed window, hence the check first; a window that exists
		// but is inactive does not count as up.
		get { return Open(WindowID.ID.DailyBoardPopup) != null && Open(WindowID.ID.DailyBoardPopup).gameObject.activeSelf; }
	}

	static List<DailyInfo> Infos
	{
		// If the private field is renamed, GetField returns null and this read throws instead of
		// returning an empty list.
		get { return (List<DailyInfo>)typeof(DailyRewardManager).GetField("m_DailyInfos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(DailyRewardManager.Instance); }
	}

	/// <summary>
	/// From the selector into Nurture with Braebyrn hatched: the day is checked on entering.
	/// </summary>
	void EnterForTheDay()
	{
		// Set before the selection, since the day is checked only for a hatched dragon entering
		// Nurture.
		DragonManager.Instance.CurrentDragon.m_Hatched = true;
		Run("send ChooseCharacterWindow OnDragonSelect Braebyrn\nwait 3");
	}

	/// <summary>
	/// Accept on the board, then the reel: Start, Stop at full speed, until it has centred a reward.
	/// </summary>
	DailyRewardPopup.RewardInfo Spin()
	{
		Run("send DailyBoardPopup OnClick_Accept\nwait 1\nsend DailyRewardPopup OnClickStart\nwait 3\nsend DailyRewardPopup OnClickStop\nwait 3.5");
		DailyRewardPopup l_Reel = (DailyRewardPopup)Open(WindowID.ID.DailyRewardPopup);
		// The centred reward is the display at exactly x 0; Single throws if the reel stopped with
		// none or more than one there, and that display's m_RewardID indexes m_Rewards.
		return l_Reel.m_Rewards[l_Reel.m_RewardDisplays.Single(d => d.m_Transform.localPosition.x == 0f).m_RewardID];
	}

	void ToSelector()
	{
		Run("send HUDWindow ActivateFinish\nsend HUDWindow OnClick_ChangeCharacter\nwait 0.1\nsend HUDWindow DeactivateFinished\nwait 2");
	}

	[Fact]
	public void TheFirstDayStampsTheBoardAndTheSpinPays()
	{
		Boot();
		EnterForTheDay();
		Assert.True(BoardUp);
		Assert.True(Host.Find("DailyBoardPopup/Scroll/Content/Page0/Cell0/Stamp").GetComponent<Animator>().GetBool("Stamped"));

		DailyRewardPopup.RewardInfo l_Reward = Spin();
		// The reel kept its displays one item width (130) apart through every wrap.
		float[] l_Xs = ((DailyRewardPopup)Open(WindowID.ID.DailyRewardPopup)).m_RewardDisplays.Select(d => d.m_Transform.localPosition.x).OrderBy(x => x).ToArray();
		// Zip pairs each sorted x with the one before it, so [-130, 0, 130] gives gaps 130 and
		// 130; a tenth either way allows for float drift.
		Assert.All(l_Xs.Skip(1).Zip(l_Xs, (b, a) => b - a), g => Assert.InRange(g, 129.9f, 130.1f));
		m_Host.Wait(4f);
		Collectable[] l_Pieces = UnityEngine.Object.FindObjectsOfType<Collectable>();
		Assert.NotEmpty(l_Pieces);
		Assert.All(l_Pieces, p => Assert.Equal(l_Reward.m_Type, p.m_Type));
		Assert.Equal(l_Reward.m_Count, l_Pieces.Sum(p => p.m_Value));
		Assert.Null(Open(WindowID.ID.DailyRewardPopup));
		Assert.Equal(1, DailyRewardManager.Instance.GetCurrentCellIndex());
		Assert.Equal(DragonID.Braebyrn, Infos[0].m_DragonID);
		Assert.Equal(ServerManager.Instance.Today, Infos[0].m_LastDayChecked);
		AssertNoErrors();
	}

	[Fact]
	public void TheSameServerDayAgainGivesNothingEvenAfterARestart()
	{
		Boot();
		EnterForTheDay();
		Spin();
		m_Host.Wait(4f);
		ToSelector();
		Restart();
		string l_Printed = Printed("send ChooseCharacterWindow OnDragonSelect Braebyrn\nwait 3");

		Assert.Contains(" today is ", l_Printed);
		Assert.False(BoardUp);
		Assert.Null(Open(WindowID.ID.DailyRewardPopup));
		Assert.Equal(1, DailyRewardManager.Instance.GetCurrentCellIndex());
		AssertNoErrors();
	}

	[Fact]
	public void AnUnreachableServerStampsNothingUntilItAnswersOnResume()
	{
		Boot();
		string l_Url = Environment.GetEnvironmentVariable("GAME_TIME_URL");
		// Switched only after Boot, so the dragon is entered against a server that does not
		// answer.
		Environment.SetEnvironmentVariable("GAME_TIME_URL", "http://127.0.0.1:9/");
		EnterForTheDay();
		Assert.NotNull(Open(WindowID.ID.MessagePopup));
		Assert.False(BoardUp);
		Assert.Equal(0, DailyRewardManager.Instance.GetCurrentCellIndex());

		Run("send MessagePopup OnClick_Resume\nwait 0.5");
		Environment.SetEnvironmentVariable("GAME_TIME_URL", l_Url);
		Run("pause\nresume\nwait 1.5");
		Assert.True(BoardUp);
		AssertNoErrors();
	}

	[Fact]
	public void TheFullEggUnlocksBrushfire()
	{
		Boot();
		// Stamped directly, without the board; every stamp is then rolled back a day so entering
		// counts as a new server day and gives the 30th, index 30.
		for(int l_I = 0; l_I < 29; ++l_I)
		{
			DailyRewardManager.Instance.StampDragon();
		}
		Infos.ForEach(i => i.m_LastDayChecked = i.m_LastDayChecked.AddDays(-1));
		EnterForTheDay();
		Assert.True(BoardUp);
		// The egg of cell 14, collected, shows stamped on the board.
		Assert.True(Host.Find("DailyBoardPopup/Scroll/Content/Page0/Cell14/fxDailyEgg(Clone)").GetComponent<Animator>().GetBool("Stamped"));

		Run("send DailyBoardPopup OnClick_Accept\nwait 1.5\nsend TutorialPopup OnClick_Next");
		Assert.True(DragonManager.Instance.IsDragonUnlocked(DragonID.Brushfire));
		Assert.Equal(30, DailyRewardManager.Instance.GetCurrentCellIndex());
		Run("send EggPopup OnClick_Accept\nwait 0.5");
		Assert.Null(Open(WindowID.ID.EggPopup));
		AssertNoErrors();
	}

	[Fact]
	public void PauseSetsTheFourRemindersUnderTheirCrc32AndResumeCancelsThem()
	{
		Boot();
		// Each reminder name's CRC32 cast to int, so a checksum above int.MaxValue is compared in
		// its negative form.
		string[] l_Ids = new[] { "1Day", "2Days", "7Days", "14Days" }.Select(n => ((int)DRAVATRO.CRC32.Compute(Encoding.UTF8.GetBytes(n))).ToString()).ToArray();
		long[] l_Hours = { 12, 48, 168, 336 };

		string[][] l_Set = Calls("pause", "SetNotification");
		// Assert.Equal on sequences checks order too, so the first calls must come as 1Day, 2Days,
		// 7Days, 14Days; Distinct drops repeats.
		Assert.Equal(l_Ids, l_Set.Select(c => c[0]).Distinct());
		foreach(string[] l_Call in l_Set)
		{
			// The hours are matched by the ID's position, and the delay is in ms: 12 h gives
			// 43,200,000, and the printed delay may fall up to a minute short of it.
			long l_Delay = l_Hours[Array.IndexOf(l_Ids, l_Call[0])] * 3600000;
			Assert.InRange(long.Parse(l_Call[1]), l_Delay - 60000, l_Delay);
		}
		Assert.Equal(l_Ids, Calls("resume", "CancelNotification").Select(c => c[0]).Distinct());
		AssertNoErrors();
	}

	/// <summary>
	/// The arguments of each call to the notification plugin printed while the commands run.
	/// </summary>
	string[][] Calls(string i_Commands, string i_Method)
	{
		string l_Call = "[android] com.Galdavo.UnityNotificationManager." + i_Method + "(";
		// The prefix ends at the opening parenthesis, and TrimEnd drops the closing one and any
		// \r, so a line ending in (123, 43200000) gives ["123", "43200000"].
		return Printed(i_Commands).Split('\n').Where(l => l.StartsWith(l_Call)).Select(l => l.Substring(l_Call.Length).TrimEnd(')', '\r').Split(", ")).ToArray();
	}

}
