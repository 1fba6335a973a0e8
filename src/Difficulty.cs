/// <summary>
/// Item tier in the training games; BaseTraining indexes its odds with it, so the tiers start at 0.
/// </summary>
public enum Difficulty
{
	None = -1,
	Easy = 0,
	Medium,
	Hard
}
