using System;
using System.Linq;
using DRAVATRO_LayerWindow;
using UnityEngine;
using Xunit;

/// <summary>
/// Choosing a dragon (issue 7, job 1) and the Nurture jobs of the Gameplay scene (issue 8), driven
/// as the host does; Animation Events are sent by name.
/// </summary>
public class NurtureTests : GameTest, IDisposable
{
	public NurtureTests()
	{
		// Nobody answers there: a hatched dragon's daily check ends on the no-connection popup.
		Environment.SetEnvironmentVariable("GAME_TIME_URL", "http://127.0.0.1:9/");
	}

	void IDisposable.Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_TIME_URL", null);
		Dispose();
	}

	/// <summary>
	/// From the selector into Nurture with Braebyrn, through the transition.
	/// </summary>
	void Choose()
	{
		Run("send ChooseCharacterWindow OnDragonSelect Braebyrn\nwait 1");
	}

	/// <summary>
	/// Into Nurture with Braebyrn already hatched: the no-connection popup is closed, the HUD's intro
	/// ends.
	/// </summary>
	void EnterNurture()
	{
		Boot();
		DragonManager.Instance.CurrentDragon.m_Hatched = true;
		Choose();
		Run("send MessagePopup OnClick_Resume\nwait 0.5\nsend HUDWindow ActivateFinish");
	}

	static NurtureDragon Nurture
	{
		get { return Dragon.Instance.GetComponent<NurtureDragon>(); }
	}

	static bool Triggered(string i_Object, string i_Trigger)
	{
		return Host.Find(i_Object).GetComponent<Animator>().GetBool(i_Trigger);
	}

	static GameObject[] Pieces(string i_Name)
	{
		return UnityEngine.Object.FindObjectsOfType<Collectable>().Select(c => c.gameObject).Where(g => g.name == i_Name).ToArray();
	}

	/// <summary>
	/// Taps each piece on the ground, letting it fly to the HUD.
	/// </summary>
	void Collect(string i_Name)
	{
		foreach(GameObject l_Piece in Pieces(i_Name))
		{
			m_Host.Touch(l_Piece, "tap", 0f, 0f);
			m_Host.Wait(0.6f);
		}
	}

	/// <summary>
	/// Up the levels as the level-up popup does it, each XP gain completed at once.
	/// </summary>
	static void RaiseTo(int i_Level)
	{
		while(DragonManager.Instance.CurrentDragon.CurrentLevel < i_Level)
		{
			DragonManager.Instance.AddXP((int)DragonManager.Instance.XPNeededForNextLevel);
			DragonManager.Instance.CompleteLevelUp();
		}
	}

	[Fact]
	public void ChoosingAnUnlockedDragonEntersNurtureWithItsEgg()
	{
		Boot();
		Choose();

		Assert.Equal(Gameflow.GameState.Nurture, Gameflow.Instance.CurrentState);
		Assert.Equal(DragonID.Braebyrn, DragonManager.Instance.CurrentDragon.m_DragonID);
		Assert.NotNull(WindowManager.Instance.GetWindow(WindowID.ID.HUDWindow));
		Assert.NotNull(Host.Find("Egg"));
		Assert.False(Nurture.enabled);
		AssertNoErrors();
	}

	[Fact]
	public void ChoosingADragonAwayOnAnAdventureHeadsForTheAdventureScene()
	{
		Boot();
		AdventureManager.Instance.m_CurrentAdventures[0].StartAdventure();
		SaveGameManager.Instance.SaveAllData();
		Restart();
		Run("send ChooseCharacterWindow OnDragonSelect Braebyrn");

		Assert.Equal(Gameflow.GameState.Adventure, LoadingWindow.m_NextState);
		Assert.Equal(SceneID.ID.Adventure, LoadingWindow.m_NextScene);
		Assert.Equal(WindowID.ID.AdventureWindow, LoadingWindow.m_NextWindow);
		Assert.True(LoadingWindow.m_AddWindowBefore);
		// The Adventure scene is not this issue's: the transition is not run.
		LoadingWindow.m_NextState = Gameflow.GameState.None;
		LoadingWindow.m_NextScene = SceneID.ID.None;
		LoadingWindow.m_NextWindow = WindowID.ID.INVALID;
		LoadingWindow.m_AddWindowBefore = false;
		AssertNoErrors();
	}
}
