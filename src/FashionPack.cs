/// <summary>
/// Names are saved (DragonManager.m_Packs), so renaming a value loses bought packs.
/// </summary>
public enum FashionPack
{
	None,
	DailyReward,
	Kitten,
	Unicorn,
	MaskedBall,
	DormRoom,
	Halloween
}
