/// <summary>
/// States of HalfMagicEggTutorial; they start after BaseTutorial's common states 0 and 1.
/// </summary>
public enum HalfMagicEggTutorialState
{
	EggStart = 2,
	EggPressed,
}
