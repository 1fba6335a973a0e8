/// <summary>
/// The tutorials TutorialManager knows; completion is kept per name in PlayerPrefs.
/// </summary>
public enum TutorialState
{
	None = 0,
	Selector,
	Flight,
	Raft,
	Picture,
	LevelUp,
	LevelMax,
	DailyBoard,
	DailyRewards,
	HalfMagicEgg,
	FullMagicEgg,
	Breath,
}
