/// <summary>
/// Outfit slot; FashionControl and FashionWindow index arrays of seven with it, Wings being 6.
/// </summary>
public enum FashionID
{
	None = -1,
	Head = 0,
	Auras,
	Feet,
	Neck,
	Tail,
	Tattoos,
	Wings = 6
}
