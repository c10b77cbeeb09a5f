// Stand-in for UnityEngine.UI's Slider and Image: components that hold their values.
namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float maxValue = 1f;
        public float value;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }
}
