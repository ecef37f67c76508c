// Stand-in for TextMesh Pro's UI text, which no registry serves here: a component that holds its text.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
