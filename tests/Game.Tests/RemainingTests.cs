using System;
using System.IO;
using System.Linq;
using DRAVATRO_LayerWindow;
using UnityEngine;
using Xunit;

/// <summary>
/// The Halloween occasion, the update-app popup, the back key and the debug keys left in the
/// build.
/// </summary>
public class RemainingTests : GameTest
{
	/// <summary>
	/// The boot scene's occasion set to Halloween before the first frame; the pack, when asked, as
	/// an earlier purchase left it in the save (loaded on the first frame).
	/// </summary>
	void BootOnHalloween(bool i_Pack)
	{
		m_Host.Boot();
		DragonManager.Instance.m_SpecialOccasion = SpecialOccasion.Halloween;
		m_Host.Wait(Host.FRAME);
		if(i_Pack)
		{
			DragonManager.Instance.BuyPack(FashionPack.Halloween.ToString());
		}
		m_Host.Wait(1f);
	}

	static int Value(string i_Piece)
	{
		return UnityEngine.Object.FindObjectsOfType<Collectable>().Where(c => c.gameObject.name == i_Piece).Sum(c => c.m_Value);
	}

	[Fact]
	public void HalloweenSpawnsTheSpecialTree()
	{
		BootOnHalloween(false);
		Run("send ChooseCharacterWindow OnDragonSelect Braebyrn\nwait 1");
		Assert.Equal("FruitTree_Halloween(Clone)", Host.Find("FruitTree").transform.GetChild(0).name);
		AssertNoErrors();
	}

	[Theory]
	[InlineData(false, ShopWindow.ShopCategory.Items)]
	[InlineData(true, ShopWindow.ShopCategory.Dragons)]
	public void HalloweenShowsTheSpecialShopButtonUntilThePackIsActive(bool i_Pack, ShopWindow.ShopCategory i_Category)
	{
		BootOnHalloween(i_Pack);
		// The bio popup hides the HUD and brings it back.
		Run("send ChooseCharacterWindow OnClickPrincess\nwait 2\nsend BioPopup OnClick_Close\nwait 2");
		Assert.Equal(!i_Pack, ChooseCharacterWindow.Instance.m_ShopButton_Special.activeSelf);
		Assert.Equal(i_Pack, ChooseCharacterWindow.Instance.m_ShopButton.activeSelf);

		// The shop opens on that tab (its button disabled).
		Run("send ChooseCharacterWindow OnClickShop\nwait 1");
		Assert.True(Host.Find("ShopWindow/Tabs/" + i_Category).GetComponent<EventButton>().disabled);
		AssertNoErrors();
	}

	[Fact]
	public void TheUpdatePopupOpensTheStoreAndHoldsTheBackKey()
	{
		Boot();
		WindowManager.Instance.AddWindow(WindowID.ID.UpdateAppPopup);
		Assert.Contains("[url] market://details?id=com.example.game", Printed("send UpdateAppPopup OnClick_Resume"));

		Run("back\nwait 0.1");
		Assert.NotNull(Open(WindowID.ID.UpdateAppPopup));
		Assert.Null(Open(WindowID.ID.ConfirmationPopup));
		AssertNoErrors();
	}

	[Fact]
	public void BackClosesTheTopPopupOnly()
	{
		Boot();
		Run("back\nwait 0.1");
		Assert.NotNull(Open(WindowID.ID.ConfirmationPopup));

		// The popup takes it; the selector under it does not ask again.
		Run("back\nwait 0.1");
		Assert.Null(Open(WindowID.ID.ConfirmationPopup));
		Assert.NotNull(Open(WindowID.ID.ChooseCharacterWindow));
		AssertNoErrors();
	}

	[Fact]
	public void DebugKeysSpawnGemsAndXPAndEndAMiniGame()
	{
		EnterNurture();

		Run("key C\nwait 1.5\nkey V\nwait 1.5");
		Assert.Equal(50, Value("Nurture_Gem"));
		Assert.Equal(25, Value("Nurture_Orb"));

		// Into flight; W held half a second opens one result popup, whose close ends the game.
		Run("send HUDWindow OnClick_Flight\nwait 0.1\nsend HUDWindow DeactivateFinished\nsend Dragon TransitionAnim\nwait 2.5\nkey W 0.5");
		Assert.Single(UnityEngine.Object.FindObjectsOfType<ResultPopup>());
		Run("send ResultPopup OnClick_Close\nwait 1");
		Assert.Equal(Gameflow.GameState.Nurture, Gameflow.Instance.CurrentState);
		AssertNoErrors();
	}
}
