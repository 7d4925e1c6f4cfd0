// Stand-in for TextMeshPro (TMPro): the text, font and dropdown members that the game's scripts and
// its start use, holding values only; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : Object
    {
    }

    public enum TextAlignmentOptions
    {
        CenterGeoAligned
    }

    public class TextMeshProUGUI : Behaviour
    {
        public TMP_FontAsset font;
        public string text;
        public float fontSize;
        public Color color;
        public TextAlignmentOptions alignment;
        public bool enableWordWrapping;
    }

    public class TMP_Dropdown : Behaviour
    {
        public int value;
    }
}
