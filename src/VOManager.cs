using DRAVATRO_Audio;

/// <summary>
/// Plays the voice-over lines (the id_* events). No sound device: playing logs what is said;
/// voice follows the sound option.
/// </summary>
public class VOManager : Singleton<VOManager>
{
	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
	}

	public void Play(AudioID_Global i_ID)
	{
		Say(i_ID.ToString());
	}

	/// <summary>
	/// A line said by whichever character is on screen (surprise, happiness).
	/// </summary>
	public void PlayGeneric(AudioID_Global i_ID)
	{
		Say(i_ID + " (generic)");
	}

	public void PlayDragonName(DragonID i_ID)
	{
		Say("name of dragon " + i_ID);
	}

	public void PlayPrincessName(DragonID i_ID)
	{
		Say("name of the princess of dragon " + i_ID);
	}

	private void Say(string i_Line)
	{
		Debuger.Log("[vo] play " + i_Line + Singleton<AudioManager>.Instance.Muted(false));
	}
}
