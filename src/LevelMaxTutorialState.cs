/// <summary>
/// States of LevelMaxTutorial; they start after BaseTutorial's common states 0 and 1.
/// </summary>
public enum LevelMaxTutorialState
{
	Level1 = 2,
	Level2,
}
