/*
 * Relabels a daily-reward popup from localized strings and plays a sound while it is open,
 * stopping it on close.
 */
using DRAVATRO_Audio;
using UnityEngine;

public class SuperDailyRewardPopup : DailyRewardPopup
{
    protected override void Awake()
    {
        base.Awake();
        m_Title.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_NewDaily_Spin_Super_Title);
        m_Text.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_DailyReward_Instruction01);

        Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_powpow);
    }

    protected override void WindowClosed()
    {
        base.WindowClosed();
        // Matches the Play call in Awake by using the same audio ID.
        Singleton<AudioManager>.Instance.Stop(AudioID_Global.ui_powpow);
    }
}
