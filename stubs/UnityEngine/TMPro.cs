// Stand-in for the TextMesh Pro package's UI text.
namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.UI.Graphic
	{
		public string text { get; set; } = "";
	}
}
