/*
 * Shows one dragon's bio, read from its DragonDatas entry during Awake using the static DRAGON_ID,
 * so the opener must set that value before the window is created. The close button and the back
 * button both close the popup, and callbackEnd runs when the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DRAVATRO_LayerWindow;

/// <summary>
/// A dragon's bio from the selector: its princess, name, trainer and favourites.
/// </summary>
public class BioPopup : Window
{
	/// <summary>
	/// Set by the opener before AddWindow.
	/// </summary>
	public static DragonID DRAGON_ID = DragonID.Braebyrn;

	[Header("Bio Popup")]
	public Image m_Princess;
	public TextMeshProUGUI m_NameLabel;
	public TextMeshProUGUI m_TrainerLabel;
	public TextMeshProUGUI m_BreathLabel;
	public TextMeshProUGUI m_FlightLabel;
	public TextMeshProUGUI m_FoodLabel;

	public delegate void m_CallbackEnd();
	public m_CallbackEnd callbackEnd;

	protected override void Awake()
	{
		base.Awake();

		DragonDatas.Data l_Data = Singleton<DragonManager>.Instance.DragonData.GetData(DRAGON_ID);
		m_Princess.sprite = l_Data.m_IconPrincess.Load<Sprite>();
		m_NameLabel.text = l_Data.NameText;
		m_TrainerLabel.text = l_Data.TrainerText;
		m_BreathLabel.text = l_Data.BreathText;
		m_FlightLabel.text = l_Data.FlightText;
		m_FoodLabel.text = l_Data.FoodText;
	}

	/// <summary>
	/// This fires on any destruction of the popup, not only a close through the button.
	/// </summary>
	void OnDestroy()
	{
		if (callbackEnd != null)
		{
			callbackEnd();
		}
	}

	public void OnClick_Close()
	{
		Close(false);
	}

	public override bool OnBackButton()
	{
		OnClick_Close();
		return true;
	}
}
