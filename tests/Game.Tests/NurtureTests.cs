/*
 * Drives the Gameplay scene the way the test host does, through script lines such as send, touch,
 * wait and back, then reads the state of the managers and the current dragon's NurtureDragon. Each
 * test starts from Boot or EnterNurture. The helpers pick Braebyrn from the selector, raise levels
 * directly through DragonManager, tap collectables by name and drag fruit by a screen offset.
 * Animation events are not played but sent by name, so each test fires them in the order the
 * animations would end. Persistence is checked by a Restart followed by reading the managers
 * again, and every test ends with AssertNoErrors.
 */
using System;
using System.IO;
using System.Linq;
using DRAVATRO_LayerWindow;
using UnityEngine;
using Xunit;

/// <summary>
/// Choosing a dragon and the Nurture activities of the Gameplay scene, driven
/// as the host does; Animation Events are sent by name.
/// </summary>
public class NurtureTests : GameTest
{
	/// <summary>
	/// From the selector into Nurture with Braebyrn, through the transition.
	/// </summary>
	void Choose()
	{
		Run("send ChooseCharacterWindow OnDragonSelect Braebyrn\nwait 1");
	}

	/// <summary>
	/// Looked up on every access instead of cached, so it reads the NurtureDragon on whatever
	/// Dragon.Instance is at that moment, for example after a Restart.
	/// </summary>
	static NurtureDragon Nurture
	{
		get { return Dragon.Instance.GetComponent<NurtureDragon>(); }
	}

	/// <summary>
	/// GetBool on the named Animator parameter shows that a trigger was fired without playing the
	/// animation; an object without an Animator makes the call throw rather than return false.
	/// </summary>
	static bool Triggered(string i_Object, string i_Trigger)
	{
		return Host.Find(i_Object).GetComponent<Animator>().GetBool(i_Trigger);
	}

	/// <summary>
	/// Only active Collectables are found, filtered by exact GameObject name such as Nurture_Orb.
	/// No match gives an empty array, and the order is whatever the scene search returns, so
	/// indexing [0] means any one piece.
	/// </summary>
	static GameObject[] Pieces(string i_Name)
	{
		return UnityEngine.Object.FindObjectsOfType<Collectable>().Select(c => c.gameObject).Where(g => g.name == i_Name).ToArray();
	}

	/// <summary>
	/// Taps each piece on the ground, letting it fly to the HUD.
	/// </summary>
	void Collect(string i_Name)
	{
		// The array is taken once, before the first tap, so pieces spawned during collection are
		// not tapped; each tap gets 0.6 s for the piece to reach the HUD.
		foreach(GameObject l_Piece in Pieces(i_Name))
		{
			m_Host.Touch(l_Piece, "tap", 0f, 0f);
			m_Host.Wait(0.6f);
		}
	}

	/// <summary>
	/// Drags the fruit by the screen offset from it to the dragon, or by the given one.
	/// </summary>
	void DragFruit(string i_Fruit, Vector2? i_Offset = null)
	{
		// Without an offset this is the dragon's screen point minus the fruit's; the Vector2 cast
		// drops the depth, and the result widens back to z 0. For a fruit at (300, 500) and the
		// dragon at (640, 300), the drag is 340, -200.
		Vector3 l_Offset = i_Offset ?? (Vector2)(Camera.main.WorldToScreenPoint(Dragon.Instance.transform.position) - Camera.main.WorldToScreenPoint(Host.Find(i_Fruit).transform.position));
		// The int casts truncate toward zero, so 340.7 becomes 340; down, drag and up run with no
		// wait between them, so the fruit is released where the drag ends.
		Run("touch " + i_Fruit + " down\ntouch " + i_Fruit + " drag " + (int)l_Offset.x + " " + (int)l_Offset.y + "\ntouch " + i_Fruit + " up");
	}

	/// <summary>
	/// Up the levels as the level-up popup does it, each XP gain completed at once.
	/// </summary>
	static void RaiseTo(int i_Level)
	{
		// Each pass adds exactly the XP the next level needs and completes that level-up at once,
		// so the level rises by one per pass and no popup is involved; a dragon already at or
		// above i_Level is left unchanged.
		while(DragonManager.Instance.CurrentDragon.CurrentLevel < i_Level)
		{
			DragonManager.Instance.AddXP((int)DragonManager.Instance.XPNeededForNextLevel);
			DragonManager.Instance.CompleteLevelUp();
		}
	}

	/// <summary>
	/// To the last level, then through the level-max tutorial it starts.
	/// </summary>
	void RaiseToTheTop()
	{
		// Reaching level 9 starts the level-max tutorial: 1.5 s lets its popup open, and two Next
		// clicks end it, which the assert confirms.
		RaiseTo(9);
		Run("wait 1.5\nsend TutorialPopup OnClick_Next\nwait 0.2\nsend TutorialPopup OnClick_Next\nwait 0.2");
		Assert.False(TutorialManager.Instance.InTutorial());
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
	public void ChoosingADragonAwayOnAnAdventureGoesToTheAdventureMap()
	{
		Boot();
		// The hatched flag, a started adventure and an explicit SaveAllData go into the save
		// before Restart, so the new boot's selector decides from saved data; this test waits 2 s
		// where Choose waits 1 s.
		DragonManager.Instance.CurrentDragon.m_Hatched = true;
		AdventureManager.Instance.m_CurrentAdventures[0].StartAdventure();
		SaveGameManager.Instance.SaveAllData();
		Restart();
		Run("send ChooseCharacterWindow OnDragonSelect Braebyrn\nwait 2");

		Assert.Equal(Gameflow.GameState.Adventure, Gameflow.Instance.CurrentState);
		Assert.NotNull(Open(WindowID.ID.AdventureWindow));
		Assert.Equal(DragonID.Braebyrn, DragonManager.Instance.CurrentDragon.m_DragonID);
		AssertNoErrors();
	}

	[Fact]
	public void HoldingTheEggHatchesTheDragonIntoNurture()
	{
		Boot();
		Choose();
		// A 2 s hold is released, then a second hold runs 1.5 s; ExitEgg is checked while the
		// finger is still down and before any egg animation event is sent.
		Run("touch Egg down\nwait 2\ntouch Egg up\ntouch Egg down\nwait 1.5");
		Assert.True(Triggered("Dragon", "ExitEgg"));
		Run("touch Egg up\nsend Egg CrackFinished\nsend Dragon ExitEggFinished\nwait 0.1");

		Assert.True(DragonManager.Instance.CurrentDragon.m_Hatched);
		Assert.True(Nurture.enabled);
		Assert.Equal(NurtureDragon.State.Idle, Nurture.CurrentState);
		Run("send MessagePopup OnClick_Resume\nwait 0.1");
		Assert.True(WindowManager.Instance.GetWindow(WindowID.ID.HUDWindow).gameObject.activeSelf);

		// An XP gain saves.
		DragonManager.Instance.AddXP(1);
		// SaveAllData is not called here, so the hatched flag read after Restart comes from the
		// save written by the single-point AddXP.
		Restart();
		Assert.True(DragonManager.Instance.HasDragonHatched(DragonID.Braebyrn));
		AssertNoErrors();
	}

	[Fact]
	public void PressingEitherHalfOfTheScreenWalksTheDragonThatWay()
	{
		EnterNurture();
		// InStarted is sent by hand while the finger is down. After GroundLeft the dragon's x ends
		// above 1 and it stays in ExitWalk until ExitFinished; after GroundRight, held 2 s, its x
		// ends below 0.
		Run("touch GroundLeft down\nsend Dragon InStarted\nwait 0.5\ntouch GroundLeft up\nwait 1");
		Assert.Equal(NurtureDragon.State.ExitWalk, Nurture.CurrentState);
		Assert.True(Dragon.Instance.transform.position.x > 1f);

		Run("send Dragon ExitFinished\ntouch GroundRight down\nsend Dragon InStarted\nwait 2\ntouch GroundRight up\nwait 1");
		Assert.True(Dragon.Instance.transform.position.x < 0f);
		Run("send Dragon ExitFinished");
		Assert.Equal(NurtureDragon.State.Idle, Nurture.CurrentState);
		AssertNoErrors();
	}

	[Fact]
	public void TappingTheDragonPokesIt()
	{
		EnterNurture();
		Run("touch Dragon tap");
		Assert.Equal(NurtureDragon.State.Poke, Nurture.CurrentState);
		Assert.True(Triggered("Dragon", "Poke"));
		Assert.True(NurtureRefs.Instance.m_PokeFXInstance.activeSelf);

		Run("send Dragon ReactionEnded");
		Assert.Equal(NurtureDragon.State.Idle, Nurture.CurrentState);
		AssertNoErrors();
	}

	[Fact]
	public void RubbingSucceedsAfterItsTimeAndFailsWhenTheStrokesStop()
	{
		EnterNurture();
		// A 0.5 s press ends in RubFail and Idle, while a 1.6 s press ends in RubSuccess with the
		// state still Rub, so the required rub time lies between those two holds.
		Run("touch Dragon down\nwait 0.5\ntouch Dragon up\nwait 0.6");
		Assert.True(Triggered("Dragon", "RubFail"));
		Assert.Equal(NurtureDragon.State.Idle, Nurture.CurrentState);

		Run("touch Dragon down\nwait 1.6\ntouch Dragon up");
		Assert.True(Triggered("Dragon", "RubSuccess"));
		Assert.Equal(NurtureDragon.State.Rub, Nurture.CurrentState);
		AssertNoErrors();
	}

	[Fact]
	public void AFruitDroppedOnTheDragonIsEatenAndGrowsBack()
	{
		EnterNurture();
		Vector3 l_OnTree = Host.Find("Fruit0").transform.position;
		// Dragged 300 pixels straight down, the fruit misses the dragon and returns to exactly its
		// tree position, and nothing is fed.
		DragFruit("Fruit0", new Vector2(0f, -300f));
		Assert.Equal(l_OnTree, Host.Find("Fruit0").transform.position);
		Assert.Equal(NurtureDragon.State.Idle, Nurture.CurrentState);

		DragFruit("Fruit0");
		Assert.Equal(NurtureDragon.State.Feed, Nurture.CurrentState);
		// After the feed events the fruit is still away from the tree 19 s later and back by 20.5
		// s, so it grows back within that window.
		Run("send Dragon FeedRemoveFruit\nsend Dragon ReactionEnded\nwait 19");
		Assert.NotEqual(l_OnTree, Host.Find("Fruit0").transform.position);
		Run("wait 1.5");
		Assert.Equal(l_OnTree, Host.Find("Fruit0").transform.position);
		Assert.Equal(NurtureDragon.State.Idle, Nurture.CurrentState);
		AssertNoErrors();
	}

	[Fact]
	public void ADoneRequestSpawnsItsOrbsAndTheNextOneComesByItself()
	{
		EnterNurture();
		// Stopped with none asked, no request comes.
		RequestManager.Instance.StopRequests();
		m_Host.Wait(20.5f);
		Assert.Equal(RequestManager.RequestType.None, RequestManager.Instance.CurrentRequest);

		// A forced Poke request is fulfilled by a tap: 3.5 s later it is cleared, with five orbs
		// totalling 50 XP on the ground. A new request then comes within 20.5 s, even though
		// StopRequests was called earlier.
		RequestManager.Instance.ForceRequest(RequestManager.RequestType.Poke);
		Run("touch Dragon tap\nsend Dragon ReactionEnded\nwait 3.5");
		Assert.Equal(RequestManager.RequestType.None, RequestManager.Instance.CurrentRequest);
		Assert.Equal(5, Pieces("Nurture_Orb").Length);
		Assert.Equal(50, Pieces("Nurture_Orb").Sum(o => o.GetComponent<Collectable>().m_Value));

		m_Host.Wait(20.5f);
		Assert.NotEqual(RequestManager.RequestType.None, RequestManager.Instance.CurrentRequest);
		AssertNoErrors();
	}

	[Fact]
	public void OrbsAndGemsAreCollectedByTapOrAfterThirtySecondsAndSaved()
	{
		EnterNurture();
		DragonManager.Instance.SpawnGems(20);
		DragonManager.Instance.SpawnXP(20);
		m_Host.Wait(1.5f);
		Collider l_Floor = Host.Find("GroundLeft").GetComponent<Collider>();
		foreach(GameObject l_Gem in Pieces("Nurture_Gem"))
		{
			// Only the gems get a floor collision. The total is still the starting 50 at 29 s and
			// 70 at 30.6 s, while the orbs, which get no collision, are still on the ground
			// afterwards, so the 30 s clock runs from that contact.
			l_Gem.SendMessage("OnCollisionEnter", new Collision(l_Floor));
		}
		m_Host.Wait(29f);
		Assert.Equal(50, DragonManager.Instance.Gems);
		m_Host.Wait(1.6f);
		Assert.Equal(70, DragonManager.Instance.Gems);

		// A second tap on an orb already flying to the HUD collects it no more.
		GameObject l_Orb = Pieces("Nurture_Orb")[0];
		m_Host.Touch(l_Orb, "tap", 0f, 0f);
		Assert.DoesNotContain("ui_orb_pickup", Printed(() => m_Host.Touch(l_Orb, "tap", 0f, 0f)));
		// Collect taps every orb left, including the one already flying, and the 20 XP total shows
		// that none is counted twice.
		Collect("Nurture_Orb");
		Assert.Equal(20, DragonManager.Instance.CurrentDragon.m_CurrentXP);
		Restart();
		Assert.Equal(70, DragonManager.Instance.Gems);
		Assert.Equal(20, DragonManager.Instance.CurrentDragon.m_CurrentXP);
		AssertNoErrors();
	}

	[Fact]
	public void LevellingUpOffersTheLevelsItemOrOkAndSavesTheLevel()
	{
		EnterNurture();
		// 50 XP is exactly the first level's requirement, as the 0.96 fill for 48 XP below shows.
		DragonManager.Instance.SpawnXP(50);
		m_Host.Wait(1.5f);
		Collect("Nurture_Orb");
		m_Host.Wait(1.5f);
		Assert.NotNull(WindowManager.Instance.GetWindow(WindowID.ID.LevelUpPopup));
		Run("send Braebyrn_Feet1 OnClickItem\nsend LevelUpItemFX FinishedIn\nwait 2.5\nsend LevelUpItemFX FinishedOut\nwait 0.1");
		Assert.Null(WindowManager.Instance.GetWindow(WindowID.ID.LevelUpPopup));
		Assert.True(Triggered("Dragon", "Win"));
		Run("send Dragon WinFinished");
		Assert.Equal(1, DragonManager.Instance.CurrentDragon.CurrentLevel);
		Assert.True(DragonManager.Instance.IsItemBought("Braebyrn_Feet1"));

		RaiseTo(2);
		// From level 2 this adds ten XP more than needed: OK without an item leaves level 3 with
		// the surplus 10 as current XP.
		DragonManager.Instance.AddXP((int)DragonManager.Instance.XPNeededForNextLevel + 10);
		m_Host.Wait(2.5f);
		Run("send LevelUpPopup OnClick_OK_NoItem\nwait 0.1\nsend Dragon WinFinished");
		Assert.Equal(3, DragonManager.Instance.CurrentDragon.CurrentLevel);
		Assert.Equal(10, DragonManager.Instance.CurrentDragon.m_CurrentXP);
		Restart();
		Assert.Equal(3, DragonManager.Instance.CurrentDragon.CurrentLevel);
		AssertNoErrors();
	}

	[Fact]
	public void AnXPRingFilledAlmostFullStopsAtItsFillWithNoLevelUp()
	{
		EnterNurture();
		DragonManager.Instance.AddXP(48);
		m_Host.Wait(2.5f);
		// 48 of the first level's 50 XP gives 48 / 50 = 0.96, compared to four decimal places;
		// below a full ring no popup opens.
		Assert.Equal(0.96f, HUDWindow.Instance.m_LevelDisplay.m_Progress.fillAmount, 4);
		Assert.Null(WindowManager.Instance.GetWindow(WindowID.ID.LevelUpPopup));
		AssertNoErrors();
	}

	[Fact]
	public void ALevelUpAtTheTopLevelGivesGems()
	{
		EnterNurture();
		RaiseToTheTop();
		// At level 9 the popup shows the gems section instead of the item choice; collecting pays
		// 5 gems over the starting 50, the level stays at 9, and current XP reads 0.
		DragonManager.Instance.AddXP(300);
		m_Host.Wait(2.5f);
		LevelUpPopup l_Popup = (LevelUpPopup)WindowManager.Instance.GetWindow(WindowID.ID.LevelUpPopup);
		Assert.True(l_Popup.m_GetGems.activeSelf);
		Assert.False(l_Popup.m_ChooseItem.activeSelf);

		Run("send LevelUpPopup OnClickCollectGems\nwait 1\nsend Dragon WinFinished");
		Collect("Nurture_Gem");
		Assert.Equal(55, DragonManager.Instance.Gems);
		Assert.Equal(9, DragonManager.Instance.CurrentDragon.CurrentLevel);
		Assert.Equal(0, DragonManager.Instance.CurrentDragon.m_CurrentXP);
		AssertNoErrors();
	}

	[Fact]
	public void TheRaftButtonUnlocksAtItsLevel()
	{
		EnterNurture();
		LockableButton l_Raft = Host.Find("RaftBtn").GetComponent<LockableButton>();
		// At level 8 the raft tap neither unlocks the button nor starts the dragon's transition;
		// the component fetched before raising is the same one that reports unlocked after
		// RaiseToTheTop.
		RaiseTo(8);
		Run("touch MinigameBtn tap\nwait 1\ntouch RaftBtn tap");
		Assert.False(l_Raft.Unlocked);
		Assert.False(Dragon.Instance.InTransition());

		RaiseToTheTop();
		Assert.True(l_Raft.Unlocked);
		Run("touch RaftBtn tap");
		Assert.True(Dragon.Instance.InTransition());
		AssertNoErrors();
	}

	[Fact]
	public void ThePhotoHidesTheHUDTakesPicturesAndClosesOnBack()
	{
		EnterNurture();
		Window l_HUD = WindowManager.Instance.GetWindow(WindowID.ID.HUDWindow);
		Run("touch PictureBtn tap");
		Assert.NotNull(WindowManager.Instance.GetWindow(WindowID.ID.PictureWindow));
		Assert.False(l_HUD.gameObject.activeSelf);

		// Two photos, two image files where the engine writes them, each printed.
		string l_Printed = Printed("touch TakePictureBtn tap\nwait 0.1\ntouch TakePictureBtn tap\nwait 0.1");
		// Exactly two PNG files must be in the save folder, so it holds none beforehand; each
		// file's full path appears in the output after the [screenshot] prefix.
		string[] l_Photos = Directory.GetFiles(m_SaveFolder, "*.png");
		Assert.Equal(2, l_Photos.Length);
		Assert.All(l_Photos, l_Photo => Assert.Contains("[screenshot] " + l_Photo, l_Printed));
		Assert.True(Host.Find("PictureWindow").GetComponent<Animator>().GetBool("Flash"));

		Run("back\nwait 0.1");
		Assert.Null(WindowManager.Instance.GetWindow(WindowID.ID.PictureWindow));
		Assert.True(l_HUD.gameObject.activeSelf);
		AssertNoErrors();
	}

	[Fact]
	public void TheHUDSlidesToTheMinigamesAndBack()
	{
		EnterNurture();
		HUDWindow l_HUD = (HUDWindow)WindowManager.Instance.GetWindow(WindowID.ID.HUDWindow);
		Run("touch MinigameBtn tap\nwait 1");
		Assert.True(l_HUD.IsMinigameSectionOpened);
		Assert.Equal(640f, l_HUD.m_BaseMenu.transform.localPosition.x);

		Run("touch BackBtn tap\nwait 1");
		Assert.False(l_HUD.IsMinigameSectionOpened);
		Assert.Equal(-640f, l_HUD.m_BaseMenu.transform.localPosition.x);
		AssertNoErrors();
	}

	[Fact]
	public void XPGainedOutsideNurtureIsBankedUntilTheNextNurture()
	{
		Boot();
		DragonManager.Instance.CurrentDragon.m_Hatched = true;
		// Before Nurture is entered, SpawnXP banks the amount in m_XPToSpawn and leaves current XP
		// at 0; Choose takes the bank out, and the orbs collected afterwards add the 30 to current
		// XP.
		DragonManager.Instance.SpawnXP(30);
		Assert.Equal(30, DragonManager.Instance.CurrentDragon.m_XPToSpawn);
		Assert.Equal(0, DragonManager.Instance.CurrentDragon.m_CurrentXP);

		Choose();
		Assert.Equal(0, DragonManager.Instance.CurrentDragon.m_XPToSpawn);
		Assert.True(Triggered("Dragon", "Win"));
		Run("send Dragon WinFinished\nsend MessagePopup OnClick_Resume\nwait 0.5");
		Collect("Nurture_Orb");
		Assert.Equal(30, DragonManager.Instance.CurrentDragon.m_CurrentXP);
		AssertNoErrors();
	}
}
