// Stand-in for TextMesh Pro's text components: they hold their text and colour; nothing is drawn.
using UnityEngine;

namespace TMPro
{
	public class TMP_Text : MonoBehaviour
	{
		public string text;
		public Color color = Color.white;
		public void SetText(string text) { this.text = text; }
	}

	public class TextMeshPro : TMP_Text { }

	public class TextMeshProUGUI : TMP_Text { }
}
