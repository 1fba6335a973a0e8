using DRAVATRO_LayerWindow;

/// <summary>
/// Application-wide settings of this build, and the start: the first scene holds the managers.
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

	/// <summary>
	/// Leaves Loading for the dragon selector once every manager of the first scene is up.
	/// </summary>
	void Start()
	{
		LoadingWindow.m_NextState = Gameflow.GameState.MainMenu;
		LoadingWindow.m_NextScene = SceneID.ID.ChooseCharacter;
		LoadingWindow.m_NextWindow = WindowID.ID.ChooseCharacterWindow;
		LoadingWindow.m_AddWindowBefore = true;
		Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.TransitionWindow);
	}
}
