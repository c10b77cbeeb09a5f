// Stand-in for TextMeshPro's UI text: a component that holds its text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}
