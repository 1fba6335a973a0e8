/*
 * Scrolls a credits block from m_StartPos to m_EndPos over 50 seconds, then loads the
 * character-select scene through the transition window. The back button, hardware back and the
 * timer all go through OnClick_Back, whose m_BtnClicked flag starts the transition only once and
 * freezes the scroll. Leaving the Credits state closes the window through a callback registered in
 * Awake and removed in OnDestroy.
 */
using UnityEngine;
using DRAVATRO_LayerWindow;
public class CreditsWindow : Window
{
	public Transform m_Credits;
	
	public Vector3 m_StartPos;
	public Vector3 m_EndPos;
	
	float m_TotalTime = 50.0f;
	float m_CurrentTime;
	Vector3 m_CurrentPos;

	private bool m_BtnClicked;

	public void OnClick_Back()
	{
		if(!m_BtnClicked)
		{
			m_BtnClicked = true;
			LoadingWindow.m_AddWindowBefore = true;
			LoadingWindow.m_NextScene = DRAVATRO_LayerWindow.SceneID.ID.ChooseCharacter;
			LoadingWindow.m_NextState = Gameflow.GameState.MainMenu;
			LoadingWindow.m_NextWindow = DRAVATRO_LayerWindow.WindowID.ID.ChooseCharacterWindow;
			Singleton<DRAVATRO_LayerWindow.WindowManager>.Instance.AddWindow(DRAVATRO_LayerWindow.WindowID.ID.TransitionWindow);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// Starts 5% of the way along, 2.5 s of 50, so the scroll begins slightly advanced.
		m_CurrentTime = m_TotalTime * 0.05f;
		Singleton<Gameflow>.Instance.RegisterCallback(Gameflow.GameState.Credits, Gameflow.CallbackType.Exit, OnExitCredits);
	}

	void OnDestroy()
	{
		if(Singleton<Gameflow>.Exists())
		{
			Singleton<Gameflow>.Instance.UnregisterCallback(Gameflow.GameState.Credits, Gameflow.CallbackType.Exit, OnExitCredits);
		}
	}

	protected override void Update()
	{
		base.Update();
		if(!m_BtnClicked)
		{
			m_CurrentTime += Time.deltaTime;
			// Lerp clamps t to 1, so the block rests at m_EndPos as the timer reaches 50.
			m_CurrentPos = Vector3.Lerp(m_StartPos, m_EndPos, m_CurrentTime / m_TotalTime);
			m_Credits.localPosition = m_CurrentPos;
			if(m_CurrentTime >= m_TotalTime)
			{
				OnClick_Back();
			}
		}
	}
	
	public void OnExitCredits()
	{
		Close(true);
	}

	/// <summary>
	/// Inspector buttons that record the block's current local position as the start or end point.
	/// </summary>
	[InspectorMethod]
	void SetPosStart()
	{
		m_StartPos = m_Credits.localPosition;
	}

	[InspectorMethod]
	void SetPosEnd()
	{
		m_EndPos = m_Credits.localPosition;
	}

	public override bool OnBackButton()
	{
		OnClick_Back();
		return true;
	}
}
