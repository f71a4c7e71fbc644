// Stand-in for the engine's UnityEngine.UI.Text: holds its text and style; no rendering. The
// preferred size is a rough estimate from character count and font size (no font metrics).
using System;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        private int m_FontSize = 14;
        private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        private FontStyle m_FontStyle = FontStyle.Normal;

        /// <summary>The shown string; null is stored as empty.</summary>
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; }
        }

        /// <summary>Width of the longest line, at about half the font size per character.</summary>
        public virtual float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (var line in Lines())
                    longest = Math.Max(longest, line.Length);
                return longest * m_FontSize * 0.5f;
            }
        }

        /// <summary>Height of the lines, at 1.15 times the font size each (0 when empty).</summary>
        public virtual float preferredHeight
        {
            get { return m_Text.Length == 0 ? 0f : Lines().Length * m_FontSize * 1.15f; }
        }

        private string[] Lines()
        {
            return m_Text.Split('\n');
        }
    }
}
