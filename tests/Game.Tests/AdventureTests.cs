using System;
using DRAVATRO_LayerWindow;
using UnityEngine;
using Xunit;

/// <summary>
/// Adventures: the map from Nurture, an offer started, ended by its time or
/// skipped with gems, its XP collected. An adventure ends on DateTime.Now, which frames do not
/// move: a test sets the end time through the adventure's own state.
/// </summary>
public class AdventureTests : GameTest
{
	/// <summary>
	/// Braebyrn hatched, into Nurture, then the HUD's adventure button (the take-off and the HUD's
	/// out-animation ended by hand) to the map.
	/// </summary>
	void OpenMap()
	{
		EnterNurture();
		Run("send HUDWindow OnClick_Adventure\nwait 0.5\nsend Dragon TransitionAnim\nsend HUDWindow DeactivateFinished\nwait 2");
	}

	void Tap(Adventure i_Adventure)
	{
		Run("touch AdventureWindow/" + i_Adventure.m_Location + " tap\nwait 0.1");
	}

	/// <summary>
	/// The first offer, accepted in its popup.
	/// </summary>
	Adventure StartFirst()
	{
		Adventure l_Adventure = AdventureManager.Instance.m_CurrentAdventures[0];
		Tap(l_Adventure);
		Run("send AvailableAdventurePopup OnClick_Accept\nwait 0.1");
		return l_Adventure;
	}

	static T Popup<T>(WindowID.ID i_ID) where T : Window
	{
		return WindowManager.Instance.GetWindow(i_ID) as T;
	}

	[Fact]
	public void AnAdventureStartedOnTheMapEndsByTimeAndItsXPIsCollected()
	{
		OpenMap();
		Assert.Equal(Gameflow.GameState.Adventure, Gameflow.Instance.CurrentState);
		AdventureWindow l_Map = Popup<AdventureWindow>(WindowID.ID.AdventureWindow);
		Assert.All(AdventureManager.Instance.m_CurrentAdventures, a => Assert.Same(a, l_Map.m_Indicators[(int)a.m_Location].CurrentAdventure));

		Adventure l_Adventure = StartFirst();
		Assert.Equal(Adventure.State.Ongoing, l_Adventure.m_State);
		Assert.Equal(DragonID.Braebyrn, l_Adventure.m_Dragon);
		Assert.Same(l_Map.m_Indicators[(int)l_Adventure.m_Location].m_ParentDragon, Dragon.Instance.transform.parent);

		l_Adventure.m_TimeFinished = DateTime.Now;
		m_Host.Wait(0.1f);
		Assert.Equal(Adventure.State.Completed, l_Adventure.m_State);
		Tap(l_Adventure);
		Run("send CompletedAdventurePopup OnClick_Collect\nwait 0.1");
		// Banked: the dragon is not in Nurture.
		Assert.Equal(l_Adventure.m_Data.m_XPReward, DragonManager.Instance.CurrentDragon.m_XPToSpawn);
		Assert.DoesNotContain(l_Adventure, AdventureManager.Instance.m_CurrentAdventures);

		// Home again, back goes to Nurture.
		Run("back\nwait 3");
		Assert.Equal(Gameflow.GameState.Nurture, Gameflow.Instance.CurrentState);
		AssertNoErrors();
	}

	[Fact]
	public void SkippingAnOngoingAdventureTakesItsCostInGemsAndCompletesIt()
	{
		OpenMap();
		Adventure l_Adventure = StartFirst();
		// Half a second past a whole one: the cost stays 10 while the test runs.
		l_Adventure.m_TimeFinished = DateTime.Now.AddSeconds(10.5);
		Tap(l_Adventure);
		Assert.Equal("10", Popup<OngoingAdventurePopup>(WindowID.ID.OngoingAdventurePopup).m_SkipGems.text);

		Run("send OngoingAdventurePopup OnClick_Skip\nwait 0.1");
		Assert.Equal(50 - 10, DragonManager.Instance.Gems);
		Assert.Equal(Adventure.State.Completed, l_Adventure.m_State);
		Assert.Null(Popup<OngoingAdventurePopup>(WindowID.ID.OngoingAdventurePopup));
		Assert.NotNull(Popup<CompletedAdventurePopup>(WindowID.ID.CompletedAdventurePopup));
		AssertNoErrors();
	}

	[Fact]
	public void WithTooFewGemsTheSkipTakesNothingAndTheAdventureGoesOn()
	{
		OpenMap();
		Adventure l_Adventure = StartFirst();
		DragonManager.Instance.RemoveGems(45);
		Tap(l_Adventure);

		Run("send OngoingAdventurePopup OnClick_Skip\nwait 0.1");
		Assert.Equal(5, DragonManager.Instance.Gems);
		Assert.Equal(Adventure.State.Ongoing, l_Adventure.m_State);
		Assert.Null(Popup<CompletedAdventurePopup>(WindowID.ID.CompletedAdventurePopup));
		Assert.True(Popup<OngoingAdventurePopup>(WindowID.ID.OngoingAdventurePopup).m_AnimTop.GetBool("NotEnoughGems"));
		AssertNoErrors();
	}

	[Fact]
	public void TheRescuedPrincessTurnsBackAfterAFrameThatOvershootsHerPath()
	{
		OpenMap();
		Adventure l_Adventure = StartFirst();
		l_Adventure.m_Type = AdventureType.Rescue;
		Tap(l_Adventure);
		// The popup's Animation Event shows its camera, which holds her.
		Run("send OngoingAdventurePopup AddImgs");
		// Her path (art, not in the prefab): 100 along x in the default 2 s, on a straight curve.
		AdventureItems l_Princess = UnityEngine.Object.FindObjectOfType<AdventureItems>();
		l_Princess.m_EndPos = l_Princess.m_EndPos2 = new Vector3(100f, 0f, 0f);
		l_Princess.m_Curve = l_Princess.m_Curve2 = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
		l_Princess.SetHorizontal();

		// A 2.5 s hitch ends her path half a second late; one second of frames brings her halfway back.
		Player.Frame(2.5f);
		m_Host.Wait(1f);
		Assert.InRange(l_Princess.transform.localPosition.x, 45f, 55f);
		AssertNoErrors();
	}
}
