/// <summary>
/// The store platform this build is made for: the Google Play build.
/// </summary>
public static class ApplicationSettings
{
	public enum PlatformType
	{
		Type_Android_Amazon,
		Type_Android_Google,
	}

	public static PlatformType GetPlatformType()
	{
		return PlatformType.Type_Android_Google;
	}
}
