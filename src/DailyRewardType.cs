/// <summary>
/// Daily reward kinds, numbered from 0 in the order declared.
/// </summary>
public enum DailyRewardType
{
	DailySpin,
	SuperDailySpin,
	Fashion,
	Landscaping,
	HalfEgg,
	FullEgg,
	SpinItem
}
