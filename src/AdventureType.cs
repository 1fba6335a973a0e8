/// <summary>
/// The kinds of adventure; each picks the popup's action text.
/// </summary>
public enum AdventureType
{
	Collect,
	Explore,
	Meet,
	Rescue
}
