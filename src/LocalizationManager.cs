using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The game's texts, read from Resources/Localization/<lang>.json (a flat object key -> text).
/// A key the table lacks (or a missing table) reads back as the key itself.
/// </summary>
public class LocalizationManager : Singleton<LocalizationManager>
{
	private Dictionary<string, string> m_Strings = new Dictionary<string, string>();

	public LanguageCode CurrentLang
	{
		get { return LanguageCode.EN; }
	}

	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();

		TextAsset l_Table = Resources.Load<TextAsset>("Localization/" + CurrentLang);
		if (l_Table != null && !string.IsNullOrEmpty(l_Table.text))
		{
			m_Strings = JsonSerializer.Deserialize<Dictionary<string, string>>(l_Table.text);
		}
	}

	public string GetString(LocID i_ID)
	{
		return GetString(i_ID.ToString());
	}

	public string GetString(string i_Key)
	{
		string l_Text;
		return m_Strings.TryGetValue(i_Key, out l_Text) ? l_Text : i_Key;
	}
}
