/// <summary>
/// Languages of the string tables; the name is the file name under Resources/Localization.
/// </summary>
public enum LanguageCode
{
	EN,
}
