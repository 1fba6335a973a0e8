/// <summary>
/// Saved as int and used as an index (SwitchFruitTree), so the values must stay dense from 0.
/// </summary>
public enum DragonID
{
	None = -1,
	Braebyrn = 0,
	Nevermore,
	Crumpets,
	HeroWing,
	PrinceOfScales,
	Deejay,
	Brushfire
}
