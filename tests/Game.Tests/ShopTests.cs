/*
 * Opens the shop from the selector, the HUD, Fashion and the adventure map, and checks the state
 * flow, the panels listed, gem buys and money buys. A money buy is a panel's buy click followed by
 * PassAgeGate. Billing.Store refuses each money buy in these tests except the one made after
 * PayNextPurchase. Results are read from DragonManager, the open windows, label text and printed
 * output, and the kept ones are read again after a Restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DRAVATRO_LayerWindow;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop and the ads: the shop opened from the selector and the HUD, gems, the store
/// stand-in behind the age gate, restore, purchase info. Also the state transition from Nurture and a
/// refused purchase, which go through the shop.
/// </summary>
public class ShopTests : GameTest
{
	static string Loc(LocID i_ID)
	{
		return LocalizationManager.Instance.GetString(i_ID);
	}

	static int Gems
	{
		get { return DragonManager.Instance.Gems; }
	}

	/// <summary>
	/// The shop from the selector's shop button.
	/// </summary>
	void OpenFromSelector()
	{
		Boot();
		Run("send ChooseCharacterWindow OnClickShop\nwait 1");
	}

	/// <summary>
	/// Clicks the panel's money price, then passes the age gate; the store answers on the next frames.
	/// </summary>
	void BuyWithMoney(string i_Panel)
	{
		Run("send " + i_Panel + " OnClick_Buy\nwait 0.1");
		PassAgeGate();
	}

	/// <summary>
	/// As a user would: reads the three number words the age gate shows and types those digits.
	/// </summary>
	void PassAgeGate()
	{
		// Takes the instruction's second line, strips the rich-text tags, and splits it on commas
		// and the ampersand. Each trimmed word is matched to the digit from 1 to 9 whose
		// id_GrownUps_ string equals it, so a word equal to GetString("id_GrownUps_4") types 4; a
		// word with no match makes First throw.
		string l_Words = Regex.Replace(Text("AgeGatePopup/m_Instruction").Split('\n')[1], "<[^>]*>", "");
		foreach(string l_Word in l_Words.Split(',', '&'))
		{
			int l_Digit = Enumerable.Range(1, 9).First(n => LocalizationManager.Instance.GetString("id_GrownUps_" + n) == l_Word.Trim());
			Run("send AgeGatePopup OnClickNumber " + l_Digit);
		}
		Run("send AgeGatePopup OnClickAccept\nwait 0.2");
	}

	[Fact]
	public void FromTheHudNurtureExitsThenTheShopEntersOnGems()
	{
		EnterNurture();
		List<string> l_Calls = new List<string>();
		Gameflow.Instance.RegisterCallback(Gameflow.GameState.Nurture, Gameflow.CallbackType.Exit, () => l_Calls.Add("Exit Nurture"));
		Gameflow.Instance.RegisterCallback(Gameflow.GameState.Shop, Gameflow.CallbackType.Enter, () => l_Calls.Add("Enter Shop"));
		Run("send HUDWindow OnClick_Shop\nwait 1");

		Assert.Equal(new[] { "Exit Nurture", "Enter Shop" }, l_Calls);
		Assert.Equal(Gameflow.GameState.Shop, Gameflow.Instance.CurrentState);
		// Nothing is left pending in the loading window and no transition window is open after the
		// HUD's shop button.
		Assert.Equal(Gameflow.GameState.None, LoadingWindow.m_NextState);
		Assert.Equal(SceneID.ID.None, LoadingWindow.m_NextScene);
		Assert.Equal(WindowID.ID.INVALID, LoadingWindow.m_NextWindow);
		Assert.False(LoadingWindow.m_AddWindowBefore);
		Assert.Null(LoadingWindow.m_StepAction);
		Assert.Null(Open(WindowID.ID.TransitionWindow));
		// From the HUD, only the three gem bundles are listed.
		Assert.Equal(new[] { "gembundle01", "gembundle02", "gembundle03" }, Panels());
		AssertNoErrors();
	}

	static string[] Panels()
	{
		return Host.Find("ShopWindow/Scroll/Content").GetComponentsInChildren<ShopScrollPanel>().Select(p => p.name).ToArray();
	}

	[Fact]
	public void FromTheSelectorTheShopShowsDragonsThenPacksAndClosesBackPastTheAd()
	{
		OpenFromSelector();
		Assert.Equal(Gameflow.GameState.Shop, Gameflow.Instance.CurrentState);
		// The selector's shop opens on the dragons in m_DragonsOrder, and its Items tab lists
		// m_PacksOrder.
		Assert.Equal(Resources.Load<ShopDatas>("Data/ShopData").m_DragonsOrder, Panels());
		Assert.Equal("50", Text("ShopWindow/Gems/Label"));

		Run("send ShopWindow OnClick_Items\nwait 0.1");
		Assert.Equal(Resources.Load<ShopDatas>("Data/ShopData").m_PacksOrder, Panels());
		Assert.True(Host.Find("ShopWindow/Tabs/Items").GetComponent<EventButton>().disabled);

		// Closing from the selector requests an interstitial for ReturnTo_DragonSelector and
		// returns to MainMenu.
		Assert.Contains("[chartboost] showInterstitial ReturnTo_DragonSelector", Printed("send ShopWindow OnClick_Close\nwait 1"));
		Assert.Equal(Gameflow.GameState.MainMenu, Gameflow.Instance.CurrentState);
		Assert.Null(Open(WindowID.ID.ShopWindow));
		Assert.NotNull(Open(WindowID.ID.ChooseCharacterWindow));
		AssertNoErrors();
	}

	[Fact]
	public void TheShopClosesBackToFashionAndToTheAdventureMap()
	{
		EnterNurture();
		Run("touch FashionBtn tap\nwait 0.2\nsend HUDWindow DeactivateFinished\nwait 1.5\ntouch ShopBtn tap\nwait 1");
		Assert.Equal(Gameflow.GameState.Shop, Gameflow.Instance.CurrentState);
		Run("send ShopWindow OnClick_Close\nwait 1.5");
		Assert.Equal(Gameflow.GameState.Fashion, Gameflow.Instance.CurrentState);
		Assert.NotNull(Open(WindowID.ID.FashionWindow));

		Run("touch AcceptBtn tap\nwait 1.5\nsend HUDWindow ActivateFinish");
		Run("send HUDWindow OnClick_Adventure\nwait 0.5\nsend Dragon TransitionAnim\nsend HUDWindow DeactivateFinished\nwait 2");
		// From the adventure map the shop opens on the gems category, and its close returns to
		// Adventure, just as closing from Fashion returned to Fashion.
		Run("send AdventureWindow OnClickShop\nwait 1");
		Assert.Equal(Gameflow.GameState.Shop, Gameflow.Instance.CurrentState);
		Assert.Equal(ShopWindow.ShopCategory.Gems, ShopWindow.m_CategoryToShow);
		Run("send ShopWindow OnClick_Close\nwait 1");
		Assert.Equal(Gameflow.GameState.Adventure, Gameflow.Instance.CurrentState);
		Assert.NotNull(Open(WindowID.ID.AdventureWindow));
		AssertNoErrors();
	}

	[Fact]
	public void ADragonBoughtWithGemsIsUnlockedAndSavedOnLeavingTheShop()
	{
		EnterNurture();
		Run("send HUDWindow OnClick_Shop\nwait 1\nsend ShopWindow OnClick_Dragons\nwait 0.1\nsend crumpets OnClick_BuyWithGems");
		Assert.True(DragonManager.Instance.IsDragonUnlocked(DragonID.Crumpets));
		// Crumpets costs 40 gems here, taking the count from 50 to 10; with 10 left, Nevermore is
		// refused and only the counter animates.
		Assert.Equal(10, Gems);
		Assert.True(Host.Find("crumpets/BuyBtn/Idle").activeSelf);

		// Too few gems for Nevermore: the gem counter's animation, nothing bought.
		Run("send nevermore OnClick_BuyWithGems");
		Assert.False(DragonManager.Instance.IsDragonUnlocked(DragonID.Nevermore));
		Assert.True(Host.Find("ShopWindow/Gems").GetComponent<Animator>().GetBool("NotEnoughGems"));

		Assert.Contains("[chartboost] showInterstitial Exit_Store", Printed("send ShopWindow OnClick_Close\nwait 1"));
		Assert.Equal(Gameflow.GameState.Nurture, Gameflow.Instance.CurrentState);
		Restart();
		Assert.True(DragonManager.Instance.IsDragonUnlocked(DragonID.Crumpets));
		Assert.Equal(10, Gems);
		AssertNoErrors();
	}

	[Fact]
	public void AGemPurchaseOnTheSelectorsShopIsKeptThroughPauseAndRestart()
	{
		OpenFromSelector();
		Run("send ShopWindow OnClick_Dragons\nwait 0.1\nsend crumpets OnClick_BuyWithGems\nsend ShopWindow OnClick_Close\nwait 1\npause");
		Restart();
		Assert.True(DragonManager.Instance.IsDragonUnlocked(DragonID.Crumpets));
		Assert.Equal(10, Gems);
		AssertNoErrors();
	}

	[Fact]
	public void APurchaseBehindTheAgeGateIsRefusedByTheStoreAndGrantsNothing()
	{
		OpenFromSelector();
		// Without a paid purchase queued, the refusal closes the age gate and wait popup and shows
		// the failure title, and the gems stay at 50.
		BuyWithMoney("nevermore");
		Assert.Null(Open(WindowID.ID.AgeGatePopup));
		Assert.Null(Open(WindowID.ID.WaitPopup));
		Assert.Equal(Loc(LocID.id_Shop_PurchaseFailed_Title), Text("MessagePopup/m_TitleLabel"));
		Assert.False(DragonManager.Instance.IsDragonUnlocked(DragonID.Nevermore));
		Assert.Equal(50, Gems);
		AssertNoErrors();
	}

	[Fact]
	public void TwoRefusedPurchasesLeaveNoPanelListeningOnceTheShopCloses()
	{
		OpenFromSelector();
		BuyWithMoney("nevermore");
		Run("send MessagePopup OnClick_Resume\nwait 0.1");
		BuyWithMoney("nevermore");
		Run("send MessagePopup OnClick_Resume\nwait 0.1\nsend ShopWindow OnClick_Close\nwait 1");
		// Reads ShopManager's private static OnPurchaseSuccess by reflection; null means neither
		// refused purchase left a handler subscribed after the shop closed.
		Assert.Null(typeof(ShopManager).GetField("OnPurchaseSuccess", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
		AssertNoErrors();
	}

	[Fact]
	public void APurchaseTheTestPaysForGrantsTheGemsAndIsSaved()
	{
		OpenFromSelector();
		Run("send ShopWindow OnClick_Gems\nwait 0.1");
		// PayNextPurchase makes the next store answer a success: gembundle02 takes the gems from
		// 50 to 600, the label included, with no message popup.
		Billing.Store.PayNextPurchase();
		BuyWithMoney("gembundle02");
		Assert.Equal(600, Gems);
		Assert.Equal("600", Text("ShopWindow/Gems/Label"));
		Assert.Null(Open(WindowID.ID.MessagePopup));

		Restart();
		Assert.Equal(600, Gems);
		AssertNoErrors();
	}

	[Fact]
	public void RestoringWithNothingBoughtSaysSo()
	{
		OpenFromSelector();
		// The wait popup is up right after the restore click and gone within 0.2 s, replaced by
		// the nothing-to-restore message.
		Run("send ShopWindow OnClick_Restore");
		Assert.NotNull(Open(WindowID.ID.WaitPopup));
		Run("wait 0.2");
		Assert.Null(Open(WindowID.ID.WaitPopup));
		Assert.Equal(Loc(LocID.id_Shop_Restore_SuccessNone), Text("MessagePopup/m_MessageLabel"));
		AssertNoErrors();
	}

	[Fact]
	public void InfoShowsThePurchaseTerms()
	{
		OpenFromSelector();
		Run("send crumpets OnClick_Info\nwait 0.1");
		Assert.Equal(Loc(LocID.id_ClearerIAP_Title), Text("PurchaseInfoPopup/m_TitleLabel"));
		Assert.Equal("id_ClearerIAP_crumpets", Text("PurchaseInfoPopup/m_MessageLabel"));
		AssertNoErrors();
	}

	[Fact]
	public void AnAdClickWaitsForTheAgeGate()
	{
		Boot();
		// An ad click opens the age gate first; passing the gate is confirmed in the printed
		// output.
		Run("send Chartboost ClickAd\nwait 0.1");
		Assert.NotNull(Open(WindowID.ID.AgeGatePopup));
		Assert.Contains("[chartboost] age gate passed", Printed(PassAgeGate));
		AssertNoErrors();
	}
}
