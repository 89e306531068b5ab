// Stand-in for TextMeshPro: a text component that keeps its text.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}
