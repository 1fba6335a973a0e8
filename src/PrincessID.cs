/// <summary>
/// Seven princess names, numbered 0 to 6 in declaration order.
/// </summary>
public enum PrincessID
{
	AppleWhite,
	DarlingCharming,
	HollyOHair,
	MadelineHatter,
	RavenQueen,
	PoppyOHair,
	MelodyPiper
}
