// Stand-in for TextMesh Pro (namespace TMPro; not Unity's code): the game imports the namespace but uses none of it,
// and a namespace from another assembly exists only with a type in it.
namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.UI.Text { }
}
