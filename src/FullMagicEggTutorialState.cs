/// <summary>
/// States of FullMagicEggTutorial; they start after BaseTutorial's common states 0 and 1.
/// </summary>
public enum FullMagicEggTutorialState
{
	EggStart = 2,
	EggPressed,
}
