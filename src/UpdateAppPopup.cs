/*
 * Shows a localized prompt asking the player to update the app. The resume button handler opens a
 * store page chosen by platform type, and the back-button override returns true without doing
 * anything else.
 */
using DRAVATRO_LayerWindow;
using TMPro;
using UnityEngine;

using Application = UnityEngine.Application;
public class UpdateAppPopup : Window
{
    [Header("Update App Popup")]
    public TextMeshProUGUI m_TitleLabel;
    public TextMeshProUGUI m_MessageLabel;

    private string androidAppStoreURL = "market://details?id=com.example.game";
    private string amazonAppStoreURL = "amzn://apps/android?p=com.example.gameama";

    protected override void Awake()
    {
        base.Awake();

        m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_UpdateApp_Title);
        m_MessageLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_UpdateApp_Desc);
    }

    public void OnClick_Resume()
    {
        if (ApplicationSettings.GetPlatformType() == ApplicationSettings.PlatformType.Type_Android_Amazon)
        {
            Application.OpenURL(amazonAppStoreURL);
        }
        else
        {
            Application.OpenURL(androidAppStoreURL);
        }
    }

    public override bool OnBackButton()
    {
        return true;
    }
}
