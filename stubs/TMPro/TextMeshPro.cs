// Stands in for TextMeshPro's UI text: the text and colour only, nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : Graphic
	{
		public string text;
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}
