using UnityEngine;

namespace DRAVATRO_Audio
{
	/// <summary>
	/// Plays the game's sound events. There is no sound device: playing logs what plays and whether
	/// it is muted (by the options or MuteAll). mi_ambiance is music, everything else is sound.
	/// </summary>
	public class AudioManager : Singleton<AudioManager>
	{
		private bool m_MutedAll = false;

		public override void Awake()
		{
			m_DontDestroyOnLoad = true;
			base.Awake();
		}

		public void Play(AudioID_Global i_ID, Transform i_Parent = null)
		{
			Play(i_ID.ToString(), i_Parent);
		}

		public void Play(string i_Event, Transform i_Parent = null)
		{
			// Inspector string events may be left empty.
			if (string.IsNullOrEmpty(i_Event))
			{
				return;
			}
			string l_On = (i_Parent != null) ? " on " + i_Parent.name : "";
			Debuger.Log("[audio] play " + i_Event + l_On + Muted(i_Event == AudioID_Global.mi_ambiance.ToString()));
		}

		public void Stop(AudioID_Global i_ID)
		{
			Debuger.Log("[audio] stop " + i_ID);
		}

		/// <summary>
		/// The next Play of the same event resumes it.
		/// </summary>
		public void Pause(AudioID_Global i_ID)
		{
			Debuger.Log("[audio] pause " + i_ID);
		}

		public void MuteAll(bool i_Mute)
		{
			m_MutedAll = i_Mute;
			Debuger.Log("[audio] mute all " + i_Mute);
		}

		/// <summary>
		/// " (muted)" when music (i_Music) or sound is off, else "". VOManager uses it for voice.
		/// </summary>
		public string Muted(bool i_Music)
		{
			OptionsManager l_Options = Singleton<OptionsManager>.Instance;
			bool l_On = !m_MutedAll && (i_Music ? l_Options.MusicActive : l_Options.SoundsActive);
			return l_On ? "" : " (muted)";
		}
	}
}
