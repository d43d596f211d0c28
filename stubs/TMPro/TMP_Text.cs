// Stand-in for TextMeshPro: TMP_Text and its UI (TextMeshProUGUI) and world-space (TextMeshPro) components keep
// their text and settings. Text is measured, not shaped: half an em per visible character, one em per line (an em
// is the font size, in pixels for UI text and a tenth of a unit in world space).
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public float fontSize { get; set; } = 36f;
        public Vector4 margin { get; set; }

        internal virtual float Em => fontSize;
        string[] Lines => Regex.Replace(m_Text, "<[^>]*>", "").Split('\n');
        float TextWidth()
        {
            int longest = 0;
            foreach (var line in Lines) longest = Mathf.Max(longest, line.Length);
            return longest * Em * 0.5f;
        }

        public float preferredWidth => TextWidth() + margin.x + margin.z;

        // The text's box in local space, around the rect's centre (empty text: no size).
        public Bounds bounds => m_Text.Length == 0
            ? new Bounds(Vector3.zero, Vector3.zero)
            : new Bounds(rectTransform.rect.center, new Vector3(TextWidth(), Lines.Length * Em, 0f));
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text
    {
        internal override float Em => fontSize * 0.1f;
    }
}
