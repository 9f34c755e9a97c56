// Plain stand-in for Unity's UI components (namespace UnityEngine.UI): they hold what the game sets; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Color graphicColor = Color.white;

        public Color color { get { return graphicColor; } set { graphicColor = value; } }
    }

    public class Text : Graphic
    {
        public string text { get; set; }
    }

    public class Image : Graphic
    {
        float fill = 1;

        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }

        public bool fillCenter { get; set; }
    }
}
