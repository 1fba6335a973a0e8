using UnityEngine;

/// <summary>
/// Sound and music switches, kept in PlayerPrefs (on by default). MenuOption and OptionPopup
/// change them by broadcasting "EnableSound"/"EnableMusic"; the listeners store the new value at
/// once, since the callers read it back right after the broadcast.
/// </summary>
public class OptionsManager : Singleton<OptionsManager>
{
	private const string SOUND_KEY = "SoundsActive";
	private const string MUSIC_KEY = "MusicActive";

	public bool SoundsActive
	{
		get { return PlayerPrefs.GetInt(SOUND_KEY, 1) == 1; }
	}

	public bool MusicActive
	{
		get { return PlayerPrefs.GetInt(MUSIC_KEY, 1) == 1; }
	}

	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
		MessageManager.AddListener<bool>("EnableSound", OnEnableSound);
		MessageManager.AddListener<bool>("EnableMusic", OnEnableMusic);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		MessageManager.RemoveListener<bool>("EnableSound", OnEnableSound);
		MessageManager.RemoveListener<bool>("EnableMusic", OnEnableMusic);
	}

	private void OnEnableSound(bool i_On)
	{
		Store(SOUND_KEY, i_On);
	}

	private void OnEnableMusic(bool i_On)
	{
		Store(MUSIC_KEY, i_On);
	}

	private void Store(string i_Key, bool i_On)
	{
		PlayerPrefs.SetInt(i_Key, i_On ? 1 : 0);
		PlayerPrefs.Save();
		Debuger.Log("[options] " + i_Key + " " + i_On);
	}
}
