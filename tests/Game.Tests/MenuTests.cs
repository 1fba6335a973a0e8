using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DRAVATRO_Audio;
using DRAVATRO_LayerWindow;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu: the selector's popups and fold-out menu, through their own handlers.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// The link the EULA's web view is told was tapped; a right age gate answer prints it after
	/// [url].
	/// </summary>
	const string LINK = "https://example.com/terms";

	static bool HudShown()
	{
		// The character button is hidden while a popup such as the bio or help is up, so its
		// active flag stands for the selector's HUD.
		return ChooseCharacterWindow.Instance.m_CharacterButton.gameObject.activeSelf;
	}

	static bool Muted()
	{
		// Any non-empty answer from Muted(false) counts as muted.
		return AudioManager.Instance.Muted(false) != "";
	}

	/// <summary>
	/// A tap on a carousel egg scrolls to it; a second tap on the selected one is Play.
	/// </summary>
	void TapTwice(string i_Egg)
	{
		// The 3 s wait lets the carousel finish scrolling, so the second tap lands on the selected
		// egg.
		Run("touch " + i_Egg + "/m_Input tap\nwait 3\ntouch " + i_Egg + "/m_Input tap");
	}

	/// <summary>
	/// The digits the age gate asks for, read off its instruction as a user reads the words.
	/// </summary>
	static int[] Asked()
	{
		// The second line of the instruction with rich-text tags removed: "<b>two</b>, five & one"
		// becomes "two, five & one".
		string l_Words = Regex.Replace(Text("AgeGatePopup/m_Instruction").Split('\n')[1], "<[^>]*>", "");
		// Each trimmed word maps back to the n from 1 to 9 whose id_GrownUps_n string it equals;
		// First throws if a word matches none.
		return l_Words.Split(',', '&').Select(w => Enumerable.Range(1, 9).First(n => LocalizationManager.Instance.GetString("id_GrownUps_" + n) == w.Trim())).ToArray();
	}

	static string Typed(int[] i_Digits)
	{
		// For {2, 5, 1} this is three OnClickNumber sends, then Accept and a short wait.
		return string.Concat(i_Digits.Select(d => "send AgeGatePopup OnClickNumber " + d + "\n")) + "send AgeGatePopup OnClickAccept\nwait 0.1";
	}

	void OpenAgeGateFromEula()
	{
		// The EULA's web view reports the tapped link, which brings up the age gate.
		Run("send m_MenuOption OnClick_EULA\nsend WebView TapLink " + LINK + "\nwait 0.1");
	}

	[Fact]
	public void TheBioShowsTheDragonAndClosesBackToTheSelector()
	{
		Boot();
		Run("send ChooseCharacterWindow OnClickPrincess\nwait 0.1");
		Assert.Equal(DragonManager.Instance.DragonData.GetData(DragonID.Braebyrn).NameText, Text("BioPopup/m_NameLabel"));
		Assert.False(HudShown());

		Run("send BioPopup OnClick_Close\nwait 0.1");
		Assert.Null(Open(WindowID.ID.BioPopup));
		Assert.True(HudShown());
		AssertNoErrors();
	}

	[Fact]
	public void ADragDoesNotMoveTheDragonsWithTheCamera()
	{
		Boot();
		GameObject l_Input = UnityEngine.Object.FindObjectOfType<ScrollCamera>().m_Input.gameObject;
		// A drag of -400 on x, then release: after 3 s the camera has settled on the second dragon
		// at m_Spacing, while the dragons themselves stay where they were.
		m_Host.Touch(l_Input, "down", 0f, 0f);
		m_Host.Touch(l_Input, "drag", -400f, 0f);
		Run("wait 0.1");
		m_Host.Touch(l_Input, "up", 0f, 0f);
		Run("wait 3");
		ChooseCharacterWindow l_Window = ChooseCharacterWindow.Instance;
		Assert.Equal(l_Window.m_Spacing, Camera.main.transform.position.x, 3);
		Assert.Equal(l_Window.m_Spacing, l_Window.GetDragonAt(1).position.x, 3);
		Assert.Equal(0f, l_Window.GetDragonAt(0).position.x, 3);
		AssertNoErrors();
	}

	[Fact]
	public void LockedBrushfireTellsOfTheStampsOnTwoPages()
	{
		Boot();
		TapTwice("Brushfire_MagicEgg(Clone)");
		Assert.Equal(LocalizationManager.Instance.GetString(LocID.id_Tutorial_DailyBoard_03), Text("MessagePopup/m_MessageLabel"));

		// NextPopup on the character button shows the second message, and the game stays on the
		// menu.
		Run("send MessagePopup OnClick_Resume\nwait 0.1\nsend m_CharacterButton NextPopup");
		Assert.Equal("Come back tomorrow for new stamps.", Text("MessagePopup/m_MessageLabel"));
		Assert.Equal(Gameflow.GameState.MainMenu, Gameflow.Instance.CurrentState);
		AssertNoErrors();
	}

	[Fact]
	public void AnotherLockedDragonGoesToTheShopOnDragons()
	{
		Boot();
		TapTwice("Nevermore_EggSelector(Clone)");
		// One frame: the selector has closed and the transition is up (the Shop scene is ShopTests').
		Run("wait");
		// The shop's state, scene, window and Dragons category sit on static fields, checked one
		// frame in while the transition is up.
		Assert.Equal(Gameflow.GameState.Shop, LoadingWindow.m_NextState);
		Assert.Equal(SceneID.ID.Shop, LoadingWindow.m_NextScene);
		Assert.Equal(WindowID.ID.ShopWindow, LoadingWindow.m_NextWindow);
		Assert.Equal(ShopWindow.ShopCategory.Dragons, ShopWindow.m_CategoryToShow);
		Assert.NotNull(Open(WindowID.ID.TransitionWindow));
		Assert.Null(Open(WindowID.ID.ChooseCharacterWindow));
		AssertNoErrors();
	}

	[Fact]
	public void BackOnTheSelectorAsksThenQuits()
	{
		Boot();
		Run("back\nwait 0.1");
		Assert.Equal(LocalizationManager.Instance.GetString(LocID.id_QuitActivity_Title), Text("ConfirmationPopup/m_TitleLabel"));
		string l_Save = Path.Combine(m_SaveFolder, "save.dat");
		// No save exists before quitting, so the file checked below is written by the quit itself.
		Assert.False(File.Exists(l_Save));
		Assert.Contains("[quit]", Printed("send ConfirmationPopup OnClick_Accept\nwait 0.1"));
		// The engine tells the game before it closes: the save is written.
		Assert.True(File.Exists(l_Save));
		AssertNoErrors();
	}

	[Fact]
	public void MoreAppsAsksChartboost()
	{
		Boot();
		Assert.Contains("[chartboost] showMoreApps Default", Printed("send ChooseCharacterWindow OnClick_MoreApps"));
		AssertNoErrors();
	}

	[Fact]
	public void PrivacyMutesUntilBackAndItsLinkOpensPastTheAgeGate()
	{
		Boot();
		// Taken before the privacy window opens, to check it is disabled while the window is up
		// and enabled again after back.
		EventButton l_Play = ChooseCharacterWindow.Instance.m_CharacterButton.m_ButtonPlay;
		Run("send ChooseCharacterWindow OnClick_PrivacyPolicy\nwait 0.1");
		Assert.NotNull(Open(WindowID.ID.PrivacyWindow));
		Assert.True(Muted());
		Assert.True(l_Play.disabled);

		// The policy's link leaves the app only past the age gate.
		Run("touch PrivacyWindow/LinkBtn tap\nwait 0.1");
		int[] l_Asked = Asked();
		// n % 9 + 1 always differs from n for 1 to 9 (4 gives 5, 9 gives 1), so only the third
		// digit is wrong and no link opens.
		Assert.DoesNotContain("[url]", Printed(Typed(new int[] { l_Asked[0], l_Asked[1], l_Asked[2] % 9 + 1 })));
		Assert.Contains("[url] https://example.org/privacy", Printed(Typed(l_Asked)));

		Run("back\nwait 0.1");
		Assert.Null(Open(WindowID.ID.PrivacyWindow));
		Assert.False(Muted());
		Assert.False(l_Play.disabled);
		AssertNoErrors();
	}

	[Fact]
	public void TheMenuFoldsAndTheSoundIconFollows()
	{
		Boot();
		MenuOption l_Menu = ChooseCharacterWindow.Instance.m_MenuOption;
		// Both sends run in one frame: the menu opens, then its sound switch turns sounds off.
		Run("send m_MenuOption OnClick_Menu\nsend m_MenuOption OnClick_Sound");
		Assert.True(l_Menu.IsOpen());
		Assert.True(l_Menu.m_Animator.GetBool("Open"));
		Assert.False(OptionsManager.Instance.SoundsActive);
		Assert.Same(l_Menu.m_IconSound_OFF, l_Menu.m_IconSound.sprite);

		// The second sound press brings the ON icon back, and the menu press closes the menu.
		Run("send m_MenuOption OnClick_Sound\nsend m_MenuOption OnClick_Menu");
		Assert.False(l_Menu.IsOpen());
		Assert.True(l_Menu.m_Animator.GetBool("Close"));
		Assert.True(OptionsManager.Instance.MusicActive);
		Assert.Same(l_Menu.m_IconSound_ON, l_Menu.m_IconSound.sprite);

		// The options popup switches each on its own (nothing in the game opens it: opened as game
		// code would).
		Run("send WindowManager AddWindow OptionPopup\nwait 0.1\nsend OptionPopup OnClick_Music");
		// After OnClick_Music only music is off; sounds stay on from the menu's switch.
		OptionPopup l_Popup = (OptionPopup)Open(WindowID.ID.OptionPopup);
		Assert.True(OptionsManager.Instance.SoundsActive);
		Assert.False(OptionsManager.Instance.MusicActive);
		Assert.Same(l_Popup.m_IcoMusic_Inactive, l_Popup.m_IcoMusic.sprite);
		// OK closes the popup with sounds now off.
		Run("send OptionPopup OnClick_Sounds\nsend OptionPopup OnClick_OK\nwait 0.1");
		Assert.False(OptionsManager.Instance.SoundsActive);
		Assert.Null(Open(WindowID.ID.OptionPopup));

		// The first selector after a start shows the saved switch.
		Restart();
		l_Menu = ChooseCharacterWindow.Instance.m_MenuOption;
		Assert.Same(l_Menu.m_IconSound_OFF, l_Menu.m_IconSound.sprite);
		AssertNoErrors();
	}

	[Fact]
	public void CreditsScrollThenTheSelectorComesBack()
	{
		Boot();
		Run("send m_MenuOption OnClick_Credits\nwait 1");
		Assert.Equal(Gameflow.GameState.Credits, Gameflow.Instance.CurrentState);
		Assert.NotNull(Open(WindowID.ID.CreditsWindow));
		Assert.Null(Open(WindowID.ID.ChooseCharacterWindow));

		// The scroll starts 2.5 s into its 50.
		Run("wait 45");
		Assert.Equal(Gameflow.GameState.Credits, Gameflow.Instance.CurrentState);
		Run("wait 3");
		Assert.Equal(Gameflow.GameState.MainMenu, Gameflow.Instance.CurrentState);
		Assert.Null(Open(WindowID.ID.CreditsWindow));
		Assert.NotNull(Open(WindowID.ID.ChooseCharacterWindow));
		AssertNoErrors();
	}

	[Fact]
	public void HelpPagesThroughAndCloses()
	{
		Boot();
		Run("send m_MenuOption OnClick_Help\nwait 0.1");
		HelpPopup l_Help = (HelpPopup)Open(WindowID.ID.HelpPopup);
		Assert.False(HudShown());
		// Previous is disabled on the first page; two Nexts reach index 2, the last, where Next is
		// disabled.
		Assert.True(l_Help.m_BtnPrevious.disabled);

		Run("send HelpPopup OnClick_Next\nsend HelpPopup OnClick_Next");
		Assert.Equal(l_Help.m_HelpInfos[2].GetTitle(), l_Help.m_TitlePanel.text);
		Assert.True(l_Help.m_BtnNext.disabled);

		Run("send HelpPopup OnClick_Previous");
		// Previous returns to index 1 and enables Next again.
		Assert.Equal(l_Help.m_HelpInfos[1].GetText(), l_Help.m_TextPanel.text);
		Assert.False(l_Help.m_BtnNext.disabled);

		Run("send HelpPopup OnClick_Close\nwait 0.1");
		Assert.Null(Open(WindowID.ID.HelpPopup));
		Assert.True(HudShown());
		AssertNoErrors();
	}

	[Fact]
	public void TheVideoPlaysMutedToItsEndOrBackThenTheSelectorComesBack()
	{
		Boot();
		Assert.Contains("[video] play Movie (60 s)", Printed("send m_MenuOption OnClick_Video\nwait 1"));
		Assert.Equal(Gameflow.GameState.Video, Gameflow.Instance.CurrentState);
		VideoWindow l_Video = (VideoWindow)Open(WindowID.ID.VideoWindow);
		Assert.NotNull(l_Video.m_Player.texture);
		Assert.Same(l_Video.m_Player.texture, l_Video.m_Cadre.m_RawImage.texture);
		Assert.True(Muted());

		Run("wait 58");
		Assert.Equal(Gameflow.GameState.Video, Gameflow.Instance.CurrentState);
		Run("wait 2");
		Assert.Equal(Gameflow.GameState.MainMenu, Gameflow.Instance.CurrentState);
		Assert.False(Muted());

		// A second play is cut short by back; the selector returns and sound is restored.
		Run("send m_MenuOption OnClick_Video\nwait 1\nback\nwait 1");
		Assert.Equal(Gameflow.GameState.MainMenu, Gameflow.Instance.CurrentState);
		Assert.Null(Open(WindowID.ID.VideoWindow));
		Assert.NotNull(Open(WindowID.ID.ChooseCharacterWindow));
		Assert.False(Muted());
		AssertNoErrors();
	}

	[Fact]
	public void AnEulaLinkOpensPastTheAgeGate()
	{
		Boot();
		Run("send m_MenuOption OnClick_EULA");
		Assert.NotNull(Open(WindowID.ID.EULAWindow));
		Assert.True(Muted());
		// The web view loads a local asset, and the same file must exist under the streaming
		// assets folder.
		Assert.Equal("file:///android_asset/EULA_Google.html", Host.Find("WebView").GetComponent<UniWebView>().url);
		Assert.True(File.Exists(Path.Combine(Application.streamingAssetsPath, "EULA_Google.html")));

		Run("send WebView TapLink " + LINK + "\nwait 0.1");
		// Tapping a link closes the EULA and unmutes before the age gate asks; the right digits
		// print the link and close the gate.
		Assert.Null(Open(WindowID.ID.EULAWindow));
		Assert.False(Muted());
		Assert.Contains("[url] " + LINK, Printed(Typed(Asked())));
		Assert.Null(Open(WindowID.ID.AgeGatePopup));
		AssertNoErrors();
	}

	[Fact]
	public void WrongDigitsClearTheAgeGateAndOpenNothing()
	{
		Boot();
		OpenAgeGateFromEula();
		int[] l_Asked = Asked();
		int[] l_Wrong = { l_Asked[0], l_Asked[1], l_Asked[2] % 9 + 1 };
		// Wrong digits open nothing and empty the typed value.
		Assert.DoesNotContain("[url]", Printed(Typed(l_Wrong)));
		Assert.Equal("", Text("AgeGatePopup/m_ValueLabel"));

		// The same digits are still asked for.
		Assert.Equal(l_Asked, Asked());
		Assert.Contains("[url] " + LINK, Printed(Typed(l_Asked)));
		AssertNoErrors();
	}

	[Fact]
	public void TheDailyBoardOnlyShowsAndGivesNothing()
	{
		Boot();
		// Opened from the selector, the board only shows: nothing is accepted, and the cell index
		// stays 0.
		Run("send ChooseCharacterWindow OnClick_DailyBoard\nwait 2");
		Assert.True(Open(WindowID.ID.DailyBoardPopup).gameObject.activeSelf);
		Assert.False(HudShown());

		// Back reaches the board, which was preloaded under the selector.
		Run("back\nwait 1");
		// Back closes the board with no confirmation and no reel.
		Assert.Null(Open(WindowID.ID.DailyBoardPopup));
		Assert.Null(Open(WindowID.ID.ConfirmationPopup));
		Assert.Null(Open(WindowID.ID.DailyRewardPopup));
		Assert.Equal(0, DailyRewardManager.Instance.GetCurrentCellIndex());
		Assert.True(HudShown());
		AssertNoErrors();
	}
}
