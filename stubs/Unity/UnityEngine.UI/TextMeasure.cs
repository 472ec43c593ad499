// Stand-in-only helper: rough text size for TMP_Text's textBounds (no fonts are rendered here).
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    internal static class TextMeasure
    {
        private static readonly Regex s_Tag = new Regex("<[^<>]*>", RegexOptions.Compiled);

        /// <summary>The text with rich-text tags (&lt;color=...&gt;, &lt;b&gt; …) removed.</summary>
        public static string StripTags(string text)
        {
            if (string.IsNullOrEmpty(text)) return "";
            return s_Tag.Replace(text, "");
        }

        /// <summary>Estimated width of one character: full-width (CJK, kana, hangul, full-width forms) take
        /// the font size, others about half of it.</summary>
        private static float CharWidth(char c, float fontSize)
        {
            if (c >= 0x2E80 && c <= 0xD7AF) return fontSize;
            if (c >= 0xF900 && c <= 0xFAFF) return fontSize;
            if (c >= 0xFF00 && c <= 0xFF60) return fontSize;
            if (c == ' ') return fontSize * 0.3f;
            if (char.IsUpper(c) || char.IsDigit(c)) return fontSize * 0.6f;
            return fontSize * 0.5f;
        }

        public static Vector2 Measure(string text, float fontSize, bool richText, float lineSpacing)
        {
            string plain = richText ? StripTags(text) : (text ?? "");
            if (plain.Length == 0) return Vector2.zero;
            string[] lines = plain.Replace("\r\n", "\n").Split('\n');
            float width = 0f;
            foreach (var line in lines)
            {
                float w = 0f;
                foreach (char c in line) w += CharWidth(c, fontSize);
                if (w > width) width = w;
            }
            float height = fontSize * (1f + (lines.Length - 1) * (lineSpacing <= 0f ? 1f : lineSpacing)) * 1.15f;
            return new Vector2(width, height);
        }
    }
}
