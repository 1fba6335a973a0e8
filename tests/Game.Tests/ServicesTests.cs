/*
 * Exercises OptionsManager, ServerManager and TutorialManager directly on a booted game. The
 * server test points the time lookup at a local port through GAME_TIME_URL, first with nothing
 * listening and then with TimeServer answering, and clears the variable even when an assert fails.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Xunit;

/// <summary>
/// The game's own services: options kept across a restart, the time server's date, the level-max
/// tutorial from its entry to its end.
/// </summary>
public class ServicesTests : GameTest
{
	[Fact]
	public void TheSoundSwitchOfTheMenuSurvivesARestart()
	{
		Boot();
		// One sound switch turns off both sounds and music, and both stay off after the Restart.
		Run("send ChooseCharacterWindow/m_MenuOption OnClick_Sound");
		Assert.False(OptionsManager.Instance.SoundsActive);
		Assert.False(OptionsManager.Instance.MusicActive);

		Restart();
		Assert.False(OptionsManager.Instance.SoundsActive);
		Assert.False(OptionsManager.Instance.MusicActive);
		AssertNoErrors();
	}

	[Fact]
	public void TheServerGivesTodayAndNothingWhenNobodyListens()
	{
		Boot();
		int l_Port = FreePort();
		bool? l_Valid = null;
		try
		{
			Environment.SetEnvironmentVariable("GAME_TIME_URL", "http://127.0.0.1:" + l_Port + "/");
			ServerManager.Instance.UpdateDateTimeFromServer(v => l_Valid = v);
			// The result is asserted right after the call, so the callback has already run when
			// UpdateDateTimeFromServer returns; with no listener it reports false.
			Assert.False(l_Valid);

			using(HttpListener l_Server = TimeServer.Start(l_Port))
			{
				ServerManager.Instance.UpdateDateTimeFromServer(v => l_Valid = v);
			}
			Assert.True(l_Valid);
			Assert.Equal(DateTime.Today, ServerManager.Instance.Today);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_TIME_URL", null);
		}
	}

	[Fact]
	public void TheLevelMaxTutorialRunsToItsEnd()
	{
		Boot();
		TutorialManager.Instance.EnterLevelMax();
		Assert.True(TutorialManager.Instance.InTutorial());
		m_Host.Wait(1.5f);
		Run("send TutorialPopup OnClick_Next\nwait 0.2\nsend TutorialPopup OnClick_Next\nwait 0.2");

		Assert.False(TutorialManager.Instance.InTutorial());
		Assert.True(TutorialManager.Instance.IsTutorialCompleted(TutorialState.LevelMax));
		AssertNoErrors();
	}
}
