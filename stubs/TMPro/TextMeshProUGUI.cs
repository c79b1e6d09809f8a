// Stand-in for TextMeshPro's UI text (TMPro.TextMeshProUGUI): a graphic holding the text the game sets, like Text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TextMeshProUGUI : MaskableGraphic
	{
		[SerializeField] string m_text = "";

		public string text { get { return m_text; } set { m_text = value ?? ""; } }
	}
}
