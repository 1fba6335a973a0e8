/// <summary>
/// Application-wide settings of this build.
/// </summary>
public class ApplicationManager : Singleton<ApplicationManager>
{
	/// <summary>
	/// The game's third version: every request type and the HUD's animated minigame button.
	/// </summary>
	public bool VERSION3 = true;

	/// <summary>
	/// Small-screen devices get a reduced map layout; no such device here.
	/// </summary>
	public static bool isLittleDevice = false;

	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
	}
}
