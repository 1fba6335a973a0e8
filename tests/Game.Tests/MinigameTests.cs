using System;
using System.Collections.Generic;
using System.Linq;
using DRAVATRO_LayerWindow;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The mini-games: flight, breath and raft from the HUD to their result and back to
/// Nurture, where the gems won are paid; pause, resume and quit. Animation Events are sent by name.
/// </summary>
public class MinigameTests : GameTest
{
	/// <summary>
	/// The HUD's button, the dragon's transition (the HUD's out-animation and the dragon's event
	/// end), the game's scene.
	/// </summary>
	void Play(string i_Click, string i_Trigger)
	{
		Run(i_Click + "\nwait 0.1");
		Assert.True(Host.Find("Dragon").GetComponent<Animator>().GetBool(i_Trigger));
		Run("send HUDWindow DeactivateFinished\nsend Dragon TransitionAnim\nwait 1");
	}

	/// <summary>
	/// Lets the time run out; the result shows the gems and its close goes back to Nurture.
	/// </summary>
	void Finish(float i_TimeLeft, string i_Gems)
	{
		m_Host.Wait(i_TimeLeft + 0.1f);
		ResultPopup l_Result = (ResultPopup)WindowManager.Instance.GetWindow(WindowID.ID.ResultPopup);
		Assert.Equal(i_Gems, l_Result.m_GemsLabel.text);
		Run("send ResultPopup OnClick_Close\nwait 1");
		Assert.Equal(Gameflow.GameState.Nurture, Gameflow.Instance.CurrentState);
	}

	/// <summary>
	/// The win animation ends; each gem on the ground is tapped and flies to the HUD.
	/// </summary>
	void CollectGems()
	{
		Run("send Dragon WinFinished");
		foreach(Collectable l_Gem in Object.FindObjectsOfType<Collectable>())
		{
			m_Host.Touch(l_Gem.gameObject, "tap", 0f, 0f);
			m_Host.Wait(0.6f);
		}
	}

	[Fact]
	public void FlightGemsTakenOnTheWayArePaidInNurture()
	{
		EnterNurture();
		Play("send HUDWindow OnClick_Flight", "Flight");
		Assert.Equal(Gameflow.GameState.Flight, Gameflow.Instance.CurrentState);
		Run("wait 1.5\ntouch FlightInput down\ntouch FlightInput drag 0 100\nwait 1\ntouch FlightInput up");
		Assert.InRange(Dragon.Instance.transform.position.y, 2.3f, 2.5f);

		Run("trigger Dragon Flight_Gem\ntrigger Dragon Flight_Gem\ntrigger Dragon Flight_Cloud_01\nwait 0.1");
		Assert.Equal(2, FlightGame.Instance.GetGems());
		Assert.Equal(0.75f, FlightGame.Instance.CurrentSpeedRatio());
		// Once the game has ended, swipes no longer steer the dragon.
		m_Host.Wait(FlightGame.Instance.GetTimeLeft() + 0.1f);
		Run("touch FlightInput down\ntouch FlightInput drag 0 -100\nwait 1\ntouch FlightInput up");
		Assert.InRange(Dragon.Instance.transform.position.y, 2.3f, 2.5f);
		Finish(0f, "+2");
		CollectGems();
		Assert.Equal(52, DragonManager.Instance.Gems);
		AssertNoErrors();
	}

	[Fact]
	public void BreathItemsHeldUnderTheFingerForTheirTimeArePaidInNurture()
	{
		EnterNurture();
		Play("send HUDWindow OnClick_Breath", "Breath");
		m_Host.Wait(2.5f);
		BreathGem l_Item = Object.FindObjectsOfType<BreathGem>()[0];
		Vector2 l_Offset = (Vector2)Camera.main.WorldToScreenPoint(l_Item.transform.position) - new Vector2(640f, 360f);
		Run("touch BreathInput down");
		m_Host.Touch(Host.Find("BreathInput"), "drag", l_Offset.x, l_Offset.y);

		// Each item the finger takes is pooled (inactive) and pays its value.
		int l_Won = 0;
		int l_Frames = 0;
		List<BreathGem> l_Items = Object.FindObjectsOfType<BreathGem>().ToList();
		while(l_Item.gameObject.activeSelf)
		{
			m_Host.Wait(Host.FRAME);
			l_Frames++;
			l_Won += l_Items.Where(i => !i.gameObject.activeSelf).Sum(i => i.m_GemValue);
			l_Items = Object.FindObjectsOfType<BreathGem>().ToList();
		}
		Run("touch BreathInput up");
		Assert.InRange(l_Frames * Host.FRAME, l_Item.m_TouchTime, l_Item.m_TouchTime + 0.1f);
		Assert.Equal(l_Won, BreathGame.Instance.GetGems());

		Finish(BreathGame.Instance.GetTimeLeft(), "+" + l_Won);
		CollectGems();
		Assert.Equal(50 + l_Won, DragonManager.Instance.Gems);
		AssertNoErrors();
	}

	/// <summary>
	/// The dragon up to the top level (the raft's), its tutorial done, the mini-games' menu open.
	/// </summary>
	void ToTheTopLevel()
	{
		EnterNurture();
		while(DragonManager.Instance.CurrentDragon.CurrentLevel < 9)
		{
			DragonManager.Instance.AddXP((int)DragonManager.Instance.XPNeededForNextLevel);
			DragonManager.Instance.CompleteLevelUp();
		}
		Run("wait 1.5\nsend TutorialPopup OnClick_Next\nwait 0.2\nsend TutorialPopup OnClick_Next\nwait 0.2\nsend Dragon WinFinished\ntouch MinigameBtn tap\nwait 1");
	}

	[Fact]
	public void RaftLanesGemsAndObstaclesAtTheTopLevelPayDouble()
	{
		ToTheTopLevel();
		Play("touch RaftBtn tap", "Raft");
		Assert.Equal(Gameflow.GameState.Raft, Gameflow.Instance.CurrentState);

		// The first time, the tutorial: a tap right of the dragon moves it a lane right, then Next.
		Run("wait 4.5\ntouch RaftInput tap\nwait 0.6");
		Assert.Equal(2f, Dragon.Instance.transform.position.x);
		Run("send TutorialPopup OnClick_Next\nwait 0.2");
		Assert.True(RaftGame.Instance.IsGameStarted());
		// The start sets the lane index back to the middle, the dragon stays right: a tap left of it
		// goes to the left lane.
		Run("touch RaftInput tap\nwait 0.6");
		Assert.Equal(-2f, Dragon.Instance.transform.position.x);

		Run("trigger Log Raft_Gem\ntrigger Log Raft_BigGem\ntrigger Log Raft_Obstacle_02");
		Assert.Equal(4, RaftGame.Instance.GetGems());
		Assert.Equal(0.1f, RaftGame.Instance.CurrentSpeedRatio());
		// The river keeps pace with the slowed dragon (its slow-down applied once).
		Transform[] l_River = { Host.Find("River/Water0").transform, Host.Find("River/Water1").transform };
		float[] l_Before = { l_River[0].localPosition.z, l_River[1].localPosition.z };
		float l_Dragon = Dragon.Instance.transform.position.z;
		m_Host.Wait(Host.FRAME);
		float l_Step = Dragon.Instance.transform.position.z - l_Dragon;
		float l_RiverStep = Math.Min(l_Before[0] - l_River[0].localPosition.z, l_Before[1] - l_River[1].localPosition.z);
		Assert.InRange(l_RiverStep, l_Step * 0.99f, l_Step * 1.01f);

		// The chunks left behind go back to the pool with the gems they hold: one big gem at most
		// is out under each marker of the reused chunks.
		m_Host.Wait(RaftGame.Instance.GetTimeLeft() - 1f);
		Transform[] l_Markers = Host.Find("Chunk Parent").GetComponentsInChildren<Transform>(true).Where(t => t.name == "BigGem0").ToArray();
		Assert.NotEmpty(l_Markers);
		Assert.All(l_Markers, m => Assert.InRange(m.Cast<Transform>().Count(g => g.gameObject.activeSelf), 0, 1));

		// Level index 9 doubles the award.
		Finish(RaftGame.Instance.GetTimeLeft(), "+8");
		CollectGems();
		Assert.Equal(58, DragonManager.Instance.Gems);
		AssertNoErrors();
	}

	[Fact]
	public void PauseStopsTheClockResumeGoesOnAndQuitPaysTheGemsSoFar()
	{
		EnterNurture();
		Play("send HUDWindow OnClick_Flight", "Flight");
		Run("wait 1.5\ntrigger Dragon Flight_Gem\ntouch FlightHUDWindow/Pause tap\nwait 0.1");
		Assert.NotNull(WindowManager.Instance.GetWindow(WindowID.ID.PausePopup));
		Assert.Equal(0f, Time.timeScale);
		float l_TimeLeft = FlightGame.Instance.GetTimeLeft();
		Run("wait 1");
		Assert.Equal(l_TimeLeft, FlightGame.Instance.GetTimeLeft());

		Run("send PausePopup OnClick_Resume\nwait 1");
		Assert.Null(WindowManager.Instance.GetWindow(WindowID.ID.PausePopup));
		Assert.InRange(FlightGame.Instance.GetTimeLeft(), l_TimeLeft - 1.1f, l_TimeLeft - 0.9f);

		// Back pauses; the app losing focus opens no second popup; back again quits.
		Run("back\nwait 0.1\npause\nresume\nwait 0.1");
		Assert.Single(Object.FindObjectsOfType<PausePopup>());
		Assert.Equal(0f, Time.timeScale);
		Run("back\nwait 1");
		Assert.Equal(Gameflow.GameState.Nurture, Gameflow.Instance.CurrentState);
		Assert.Equal(1f, Time.timeScale);
		CollectGems();
		Assert.Equal(51, DragonManager.Instance.Gems);
		AssertNoErrors();
	}

	/// <summary>
	/// The dragon asked for the raft: quitting it from the pause popup fulfils no request (no orbs).
	/// </summary>
	[Fact]
	public void QuittingTheRaftLeavesItsRequestUnfulfilled()
	{
		ToTheTopLevel();
		RequestManager.Instance.ForceRequest(RequestManager.RequestType.Raft);
		Play("touch RaftBtn tap", "Raft");
		Run("back\nwait 0.1\nback\nwait 1\nsend HUDWindow ActivateFinish\nwait 3");
		Assert.Equal(Gameflow.GameState.Nurture, Gameflow.Instance.CurrentState);
		Assert.Equal(RequestManager.RequestType.Raft, RequestManager.Instance.CurrentRequest);
		Assert.DoesNotContain(Object.FindObjectsOfType<Collectable>(), c => c.name == "Nurture_Orb");
		AssertNoErrors();
	}
}
