/*
 * Ids of the windows WindowManager opens by prefab and finds again with GetWindow; the id's text
 * also becomes the spawned object's name.
 */
namespace DRAVATRO_LayerWindow
{
	public class WindowID
	{
		// Each value names its prefab, Resources/Windows/<name>.
		public enum ID
		{
			/// <summary>
			/// INVALID (0) stays on a Window until AddWindow sets its id; the other values count up
			/// from 1 in listed order.
			/// </summary>
			INVALID = 0,
			AdventureWindow,
			AgeGatePopup,
			AvailableAdventurePopup,
			BioPopup,
			BreathHUDWindow,
			ChooseCharacterWindow,
			CompletedAdventurePopup,
			ConfirmationPopup,
			CreditsWindow,
			DailyBoardPopup,
			DailyRewardPopup,
			EULAWindow,
			EggPopup,
			FashionWindow,
			FlightHUDWindow,
			HUDWindow,
			HelpPopup,
			ItemUnlockedPopup,
			LandscapingWindow,
			LevelUpPopup,
			MessagePopup,
			OngoingAdventurePopup,
			OptionPopup,
			PausePopup,
			PictureWindow,
			PrivacyWindow,
			PurchaseInfoPopup,
			RaftHUDWindow,
			ResultPopup,
			ShopWindow,
			SuperDailyRewardPopup,
			TransitionWindow,
			TutorialPopup,
			UpdateAppPopup,
			VideoWindow,
			WaitPopup,
		}
	}
}
