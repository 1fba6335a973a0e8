/*
 * Age check popup: the player must enter on a keypad three random digits that are shown only as
 * localized words, and the result goes to a callback. LoadPopup stores the callback in a static
 * field and opens the window, and Awake then draws the digits and clears the entry. Closing and a
 * successful accept each call the callback once and clear it.
 */
using UnityEngine;
using TMPro;
using DRAVATRO_LayerWindow;

public class AgeGatePopup : Window {

	[Header("Grown Up Popup")]
	public TextMeshProUGUI m_Instruction;
	public TextMeshProUGUI m_ValueLabel;

	[Header("Localization")]
	public TextMeshProUGUI m_TitleLabel;

	public delegate void Callback(bool i_Success);
	
	/// <summary>
	/// Static, so opening a second popup before the first one finishes replaces the pending
	/// callback.
	/// </summary>
	static Callback m_CallbackComplete = null;

	/// <summary>
	/// Four entry slots where 0 means empty; the digits drawn are never 0, so the fourth slot fills
	/// only when too many digits are typed.
	/// </summary>
	int[] m_Values = new int[4];
	int[] m_Random = new int[3];

	protected override void Awake()
	{
		base.Awake();

		m_TitleLabel.text = LocalizationManager.Instance.GetString(LocID.id_GrownUps_Title);

		SetupRandom();
		Setup();
	}

	void OnDestroy()
	{
	}

	void SetupRandom()
	{
		// Random.Range with ints excludes the upper bound, which gives digits 1 to 9.
		m_Random[0] = Random.Range(1, 10);
		m_Random[1] = Random.Range(1, 10);
		m_Random[2] = Random.Range(1, 10);

		m_Instruction.text = LocalizationManager.Instance.GetString(LocID.id_GrownUps_Instruction);
		m_Instruction.text += "\n";
		m_Instruction.text += "<#684694FF> " + GetNumberName(m_Random[0]);
		m_Instruction.text += ", " + GetNumberName(m_Random[1]);
		m_Instruction.text += " & " + GetNumberName(m_Random[2]) + "</color>";
	}

	void Setup()
	{
		m_Values[0] = 0;
		m_Values[1] = 0;
		m_Values[2] = 0;
		m_Values[3] = 0;

		ShowValues();
	}

	void ShowValues()
	{
		m_ValueLabel.text = string.Empty;

		foreach(int num in m_Values)
		{
			if (num != 0)
			{
				m_ValueLabel.text += num;
			}
		}
	}

	string GetNumberName(int num)
	{
		return LocalizationManager.Instance.GetString("id_GrownUps_" + num);
	}

	int GetLastValue()
	{
		for(int i = 0; i < m_Values.Length; ++i)
		{
			// Returns the first empty slot, or -1 when all four are full so that OnClickNumber
			// ignores further presses.
			if (m_Values[i] == 0)
			{
				return i;
			}
		}

		return -1;
	}

	public void OnClickClean()
	{
		Setup();
	}

	public  void OnClickClose()
	{
		Close(false);

		if (m_CallbackComplete != null)
		{
			m_CallbackComplete(false);
			m_CallbackComplete = null;
		}
	}

	public void OnClickAccept()
	{
		// For example, with 4, 7, 2 shown, pressing 4, 7, 2 leaves {4,7,2,0} and passes; too few
		// digits leave a 0 that never matches, a fourth digit fails this check, and any failure
		// clears the entry.
		if (m_Values[3] == 0)
		{
			bool validation = true;

			for(int i = 0; i < m_Random.Length; ++i)
			{
				if (m_Random[i] != m_Values[i])
				{
					validation = false;
				}
			}

			if (validation)
			{
				Close(false);

				if (m_CallbackComplete != null)
				{
					m_CallbackComplete(true);
					m_CallbackComplete = null;
				}
			}
			else
			{
				Setup();
			}
		}
		else
		{
			Setup();
		}
	}

	public void OnClickNumber(int i_num)
	{
		int lastValue = GetLastValue();

		if (lastValue != -1)
		{
			m_Values[lastValue] = i_num;
			ShowValues();
		}
	}

	public static bool LoadPopup(Callback i_Callback)
	{
		if (WindowManager.IsDestroyed() == false)
		{
			m_CallbackComplete = i_Callback;
			WindowManager.Instance.AddWindow(WindowID.ID.AgeGatePopup, null);

			return true;
		}
		else
		{
			return false;
		}
	}

	public override bool OnBackButton()
	{
		OnClickClose();
		return true;
	}
}
