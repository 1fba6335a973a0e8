using System;
using System.Linq;
using DRAVATRO_LayerWindow;
using UnityEngine;
using Xunit;

/// <summary>
/// Fashion and landscaping bought with gems, from the HUD as the player
/// does it; the end of the HUD's out-animation and of the item list's are sent by name.
/// </summary>
public class FashionTests : GameTest
{
	/// <summary>
	/// From the selector into Nurture with Braebyrn (hatched), the HUD in.
	/// </summary>
	void Enter()
	{
		Run("send ChooseCharacterWindow OnDragonSelect Braebyrn\nwait 1\nsend MessagePopup OnClick_Resume\nwait 0.5\nsend HUDWindow ActivateFinish");
	}

	/// <summary>
	/// A HUD button, then the end of the HUD's out-animation and the transition.
	/// </summary>
	void Open(string i_Button)
	{
		Run("touch " + i_Button + " tap\nwait 0.2\nsend HUDWindow DeactivateFinished\nwait 1.5");
	}

	/// <summary>
	/// A fashion category; its list is rebuilt at the end of the list's out-animation.
	/// </summary>
	void Category(string i_Category)
	{
		Run("touch " + i_Category + "Tab tap\nsend FashionWindow OnAnimOutFinish");
	}

	static DragonManager Manager
	{
		get { return DragonManager.Instance; }
	}

	static bool Triggered(string i_Object, string i_Trigger)
	{
		return Host.Find(i_Object).GetComponent<Animator>().GetBool(i_Trigger);
	}

	static Transform Worn(string i_Item)
	{
		return Dragon.Instance.transform.Find(i_Item + "(Clone)");
	}

	static string[] InZone(int i_Zone)
	{
		return LandscapingRefs.Instance.m_Landscaping.m_Zones[i_Zone].Cast<Transform>().Where(t => t != null).Select(t => t.name).ToArray();
	}

	[Fact]
	public void AFashionItemIsBoughtWithGemsWornAndSaved()
	{
		EnterNurture();
		Open("FashionBtn");
		Assert.Equal(Gameflow.GameState.Fashion, Gameflow.Instance.CurrentState);
		Run("touch Braebyrn_Head1 tap");

		Assert.Equal(40, Manager.Gems);
		Assert.NotNull(Worn("Head1"));
		Run("touch AcceptBtn tap\nwait 1");
		Assert.Equal(Gameflow.GameState.Nurture, Gameflow.Instance.CurrentState);
		Restart();
		Assert.Equal(40, Manager.Gems);
		Assert.Contains("Braebyrn_Head1", Manager.m_BoughtItems);
		Assert.Contains("Braebyrn_Head1", Manager.CurrentDragon.m_EquippedItems);
		AssertNoErrors();
	}

	/// <summary>
	/// Too few gems or too low a level: nothing is bought, the window shows why.
	/// </summary>
	[Theory]
	[InlineData("Head", "Braebyrn_Head1", 5, "FashionWindow/Gems", "NotEnough")]
	[InlineData("Feet", "Braebyrn_Feet1", 50, "FashionWindow/Level", "TooLow")]
	public void AFashionItemOutOfReachIsNotBought(string i_Category, string i_Item, int i_Gems, string i_Shows, string i_Trigger)
	{
		EnterNurture();
		Manager.RemoveGems(50 - i_Gems);
		Open("FashionBtn");
		Category(i_Category);
		Run("touch " + i_Item + " tap");

		Assert.Equal(i_Gems, Manager.Gems);
		Assert.DoesNotContain(i_Item, Manager.m_BoughtItems);
		Assert.True(Triggered(i_Shows, i_Trigger));
		AssertNoErrors();
	}

	[Fact]
	public void ABoughtFashionItemComesOffAndGoesOnAgain()
	{
		EnterNurture();
		Open("FashionBtn");
		Run("touch Braebyrn_Head1 tap\ntouch Braebyrn_Head1 tap\nwait 0.1");

		Assert.DoesNotContain("Braebyrn_Head1", Manager.CurrentDragon.m_EquippedItems);
		Assert.Null(Worn("Head1"));
		Run("touch Braebyrn_Head1 tap");
		Assert.Contains("Braebyrn_Head1", Manager.CurrentDragon.m_EquippedItems);
		Assert.NotNull(Worn("Head1"));
		Assert.Equal(40, Manager.Gems);
		AssertNoErrors();
	}

	/// <summary>
	/// The dragon asked for a new outfit: Accept fulfils it (its orbs come) only if the outfit changed.
	/// </summary>
	[Theory]
	[InlineData(true, 5)]
	[InlineData(false, 0)]
	public void AcceptingAChangedOutfitFulfilsTheFashionRequest(bool i_Change, int i_Orbs)
	{
		EnterNurture();
		Run("send RequestManager ForceRequest Fashion");
		Open("FashionBtn");
		if(i_Change)
		{
			Run("touch Braebyrn_Head1 tap");
		}
		Run("touch AcceptBtn tap\nwait 1\nsend HUDWindow ActivateFinish\nwait 3");

		Assert.Equal(i_Orbs, UnityEngine.Object.FindObjectsOfType<Collectable>().Count(c => c.name == "Nurture_Orb"));
		AssertNoErrors();
	}

	[Fact]
	public void FashionsShopButtonOpensTheShopOnGems()
	{
		EnterNurture();
		Open("FashionBtn");
		Run("touch ShopBtn tap\nwait 1");

		Assert.Equal(Gameflow.GameState.Shop, Gameflow.Instance.CurrentState);
		Assert.True(Host.Find("ShopWindow/Tabs/Gems").GetComponent<EventButton>().disabled);
		AssertNoErrors();
	}

	[Fact]
	public void ALandscapingItemIsBoughtWithGemsPlacedInItsZoneAndSaved()
	{
		EnterNurture();
		Open("LandscapingBtn");
		Assert.NotNull(WindowManager.Instance.GetWindow(WindowID.ID.LandscapingWindow));
		Run("touch Fountain tap");

		Assert.Equal(10, Manager.Gems);
		Assert.Equal(new[] { "Fountain" }, InZone(2));
		Run("touch CloseBtn tap\nwait 1");
		Assert.Equal(Gameflow.GameState.Nurture, Gameflow.Instance.CurrentState);
		Restart();
		Assert.Contains("Fountain", Manager.m_BoughtLandscaping);
		Enter();
		Assert.Equal(new[] { "Fountain" }, InZone(2));
		AssertNoErrors();
	}

	[Fact]
	public void ALandscapingItemWithoutEnoughGemsIsNotBought()
	{
		EnterNurture();
		Manager.RemoveGems(30);
		Open("LandscapingBtn");
		Run("touch Fence_Stone tap");

		Assert.Equal(20, Manager.Gems);
		Assert.Empty(Manager.m_BoughtLandscaping);
		Assert.Empty(InZone(0));
		Assert.True(Triggered("LandscapingWindow/Gems", "NotEnough"));
		AssertNoErrors();
	}

	[Fact]
	public void AZoneHoldsOneLandscapingItemAndABoughtOneToggles()
	{
		EnterNurture();
		Open("LandscapingBtn");
		Run("touch Fence_Wood tap\ntouch Fence_Stone tap\nwait 0.1");

		Assert.Equal(new[] { "Fence_Stone" }, Manager.CurrentDragon.m_EquippedLandscaping);
		Assert.Equal(new[] { "Fence_Stone" }, InZone(0));
		Run("touch Fence_Stone tap\nwait 0.1");
		Assert.Empty(Manager.CurrentDragon.m_EquippedLandscaping);
		Assert.Empty(InZone(0));
		Run("touch Fence_Wood tap\nwait 0.1");
		Assert.Equal(new[] { "Fence_Wood" }, InZone(0));
		Assert.Equal(15, Manager.Gems);
		AssertNoErrors();
	}
}
