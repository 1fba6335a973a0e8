/// <summary>
/// Text from the localisation tables, made ready to show.
/// </summary>
public static class TextFormat
{
	/// <summary>
	/// Turns the escaped line breaks of the tables ("\n" written as two characters) into real ones.
	/// </summary>
	public static string Format(string i_Text)
	{
		return i_Text.Replace("\\n", "\n");
	}
}
