// A stand-in for the TextMeshPro package: text components that hold their values.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, MidlineLeft, Midline, MidlineRight, BottomLeft, Bottom, BottomRight }
    [Flags] public enum FontStyles { Normal = 0, Bold = 1, Italic = 2 }
    public enum TextWrappingModes { NoWrap, Normal }
    public enum TextOverflowModes { Overflow, Ellipsis }

    public class TMP_FontAsset : UnityEngine.Object { }

    public static class TMP_Settings
    {
        public static TMP_FontAsset defaultFontAsset { get; } = new TMP_FontAsset { name = "LiberationSans SDF" };
    }

    public class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; } = 36f;
        public float fontSizeMin { get; set; }
        public float fontSizeMax { get; set; }
        public bool enableAutoSizing { get; set; }
        public float lineSpacing { get; set; }
        public FontStyles fontStyle { get; set; }
        public TextAlignmentOptions alignment { get; set; }
        public TextWrappingModes textWrappingMode { get; set; }
        public TextOverflowModes overflowMode { get; set; }
        /// <summary>How many characters of the parsed text are shown.</summary>
        public int maxVisibleCharacters { get; set; } = 99999;

        public float alpha
        {
            get => color.a;
            set => color = new Color(color.r, color.g, color.b, value);
        }

        /// <summary>The text without its rich text tags.</summary>
        public string GetParsedText() => WithoutTags(text);

        /// <summary>A plain estimate: half the font size for each character of the longest line.</summary>
        public Vector2 GetPreferredValues(string text)
        {
            string[] lines = WithoutTags(text).Split('\n');
            int longest = 0;
            foreach (var line in lines) longest = Math.Max(longest, line.Length);
            return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize * 1.2f);
        }

        /// <summary>
        /// Every span from &lt; to the next &gt; is removed here, even one that is not a tag,
        /// unlike TextMeshPro, which removes only the rich text tags it recognizes and shows any
        /// other bracketed text as written.
        /// </summary>
        static string WithoutTags(string text) => Regex.Replace(text ?? "", "<[^>]*>", "");
    }

    public class TextMeshProUGUI : TMP_Text { }
}
