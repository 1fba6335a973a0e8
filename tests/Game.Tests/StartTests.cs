/*
 * Boots the game and checks that it reaches the main menu with the character selector open, seven
 * pets, 50 gems, an unhatched current dragon, and no errors.
 */
using DRAVATRO_LayerWindow;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void BootReachesTheSelectorWithAFreshSave()
	{
		Boot();

		Assert.Equal(Gameflow.GameState.MainMenu, Gameflow.Instance.CurrentState);
		Assert.NotNull(WindowManager.Instance.GetWindow(WindowID.ID.ChooseCharacterWindow));
		Assert.Equal(7, ChooseCharacterWindow.Instance.GetTotalPets());
		Assert.Equal(50, DragonManager.Instance.Gems);
		Assert.False(DragonManager.Instance.CurrentDragon.m_Hatched);
		AssertNoErrors();
	}
}
