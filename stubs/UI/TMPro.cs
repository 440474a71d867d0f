/*
 * Stand-in for the TextMesh Pro package: TextMeshProUGUI holds a text and a colour.
 */
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
