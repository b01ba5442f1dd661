// Stand-in for XNA 4.0 (Microsoft.Xna.Framework.Graphics): a sprite font is a System.Drawing font made
// from XNA's .spritefont description (FontName, Size in points at 96 dpi, Spacing, Style). Measuring and
// drawing share one layout: lines LineSpacing apart, Spacing extra pixels between characters.
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Xml;

namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteFont
    {
        private static readonly object sMeasureLock = new object();
        private static readonly System.Drawing.Graphics sMeasure =
            System.Drawing.Graphics.FromImage(new Bitmap(1, 1));
        internal static readonly StringFormat Format = MakeFormat();

        internal readonly Font Font;
        internal readonly float Spacing;
        internal readonly int LineSpacing;

        private SpriteFont(Font font, float spacing)
        {
            Font = font;
            Spacing = spacing;
            // LineSpacing here is the font's height at 96 dpi, rounded up, and cannot be changed,
            // unlike XNA, where it comes from the compiled font and can be set.
            LineSpacing = (int)Math.Ceiling(font.GetHeight(96f));
        }

        private static StringFormat MakeFormat()
        {
            StringFormat f = (StringFormat)StringFormat.GenericTypographic.Clone();
            f.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
            return f;
        }

        // Reads a .spritefont file; a missing or unreadable file gives a 12 point sans-serif font.
        internal static SpriteFont FromSpriteFontFile(string path)
        {
            string name = null;
            float size = 12f, spacing = 0f;
            FontStyle style = FontStyle.Regular;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                name = Text(doc, "FontName");
                string s = Text(doc, "Size");
                if (s != null) size = float.Parse(s, CultureInfo.InvariantCulture);
                s = Text(doc, "Spacing");
                if (s != null) spacing = float.Parse(s, CultureInfo.InvariantCulture);
                s = Text(doc, "Style");
                if (s != null) style = (FontStyle)Enum.Parse(typeof(FontStyle), s, true);
            }
            catch (Exception) { }
            if (size <= 0f) size = 12f;
            float pixels = size * 96f / 72f;
            Font font;
            try
            {
                font = string.IsNullOrEmpty(name)
                    ? new Font(FontFamily.GenericSansSerif, pixels, style, GraphicsUnit.Pixel)
                    : new Font(name, pixels, style, GraphicsUnit.Pixel);
            }
            catch (ArgumentException)
            {
                font = new Font(FontFamily.GenericSansSerif, pixels, style, GraphicsUnit.Pixel);
            }
            return new SpriteFont(font, spacing);
        }

        private static string Text(XmlDocument doc, string element)
        {
            XmlNodeList nodes = doc.GetElementsByTagName(element);
            return nodes.Count > 0 ? nodes[0].InnerText.Trim() : null;
        }

        /// <summary>
        /// Any character can be measured or drawn here, unlike XNA, which throws for a character
        /// the font lacks when no DefaultCharacter is set.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            if (string.IsNullOrEmpty(text)) return Vector2.Zero;
            string[] lines = Lines(text);
            float width = 0f;
            lock (sMeasureLock)
            {
                sMeasure.TextRenderingHint = TextRenderingHint.AntiAlias;
                foreach (string line in lines) width = Math.Max(width, LineWidth(sMeasure, line));
            }
            return new Vector2(width, lines.Length * LineSpacing);
        }

        internal static string[] Lines(string text) { return text.Replace("\r", "").Split('\n'); }

        private float LineWidth(System.Drawing.Graphics g, string line)
        {
            if (line.Length == 0) return 0f;
            if (Spacing == 0f) return g.MeasureString(line, Font, PointF.Empty, Format).Width;
            float w = 0f;
            foreach (char c in line) w += g.MeasureString(c.ToString(), Font, PointF.Empty, Format).Width;
            return w + Spacing * (line.Length - 1);
        }

        // Draws text with its top-left corner at (x, y) in g's current transform.
        internal void Draw(System.Drawing.Graphics g, string text, Brush brush, float x, float y)
        {
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            string[] lines = Lines(text);
            for (int i = 0; i < lines.Length; i++)
            {
                float ly = y + i * LineSpacing;
                if (Spacing == 0f)
                {
                    g.DrawString(lines[i], Font, brush, x, ly, Format);
                    continue;
                }
                float lx = x;
                foreach (char c in lines[i])
                {
                    string s = c.ToString();
                    g.DrawString(s, Font, brush, lx, ly, Format);
                    lx += g.MeasureString(s, Font, PointF.Empty, Format).Width + Spacing;
                }
            }
        }
    }
}
