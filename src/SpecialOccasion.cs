/// <summary>
/// An enum with None (0, which an unset field defaults to) and Halloween (1).
/// </summary>
public enum SpecialOccasion
{
	None = 0,
	Halloween
}
