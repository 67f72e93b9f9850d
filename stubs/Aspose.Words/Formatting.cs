// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Aspose.Words
{
    /// <summary>
    /// Character formatting. A null name or a size of 0 means "as the document's Normal style".
    /// </summary>
    public class Font
    {
        public string Name { get; set; }

        public double Size { get; set; }

        public bool Bold { get; set; }

        public Color Color { get; set; }

        internal bool Italic { get; set; }

        internal bool Underline { get; set; }

        internal bool Superscript { get; set; }

        internal bool Subscript { get; set; }

        public void ClearFormatting()
        {
            Name = null;
            Size = 0;
            Bold = false;
            Italic = false;
            Underline = false;
            Superscript = false;
            Subscript = false;
            Color = Color.Empty;
        }

        internal Font Clone()
        {
            return (Font)MemberwiseClone();
        }

        internal void CopyFrom(Font other)
        {
            Name = other.Name;
            Size = other.Size;
            Bold = other.Bold;
            Italic = other.Italic;
            Underline = other.Underline;
            Superscript = other.Superscript;
            Subscript = other.Subscript;
            Color = other.Color;
        }
    }

    /// <summary>
    /// Cell shading. The builder's shading also colours the cell at its cursor.
    /// </summary>
    public class Shading
    {
        private Color _background = Color.Empty;

        internal Shading Mirror;

        public Color BackgroundPatternColor
        {
            get { return _background; }
            set
            {
                _background = value;
                if (Mirror != null) Mirror.BackgroundPatternColor = value;
            }
        }
    }

    /// <summary>
    /// Page size and margins in points (A4, 2 cm margins by default).
    /// </summary>
    public class PageSetup
    {
        public double PageWidth { get; set; } = 595.3;

        public double PageHeight { get; set; } = 841.9;

        public double TopMargin { get; set; } = 56.7;

        public double BottomMargin { get; set; } = 56.7;

        public double LeftMargin { get; set; } = 56.7;

        public double RightMargin { get; set; } = 56.7;

        public double HeaderDistance { get; set; } = 28.35;

        public double FooterDistance { get; set; } = 28.35;

        public SectionStart SectionStart { get; set; } = SectionStart.NewPage;

        internal PageSetup Clone()
        {
            return (PageSetup)MemberwiseClone();
        }
    }

    public class Style
    {
        internal Style(string name, Font font)
        {
            Name = name;
            Font = font;
        }

        internal string Name { get; }

        public Font Font { get; }
    }

    /// <summary>
    /// Holds the one style this stand-in keeps, Normal, whose font is the document's default.
    /// </summary>
    public class StyleCollection : IEnumerable<Style>
    {
        private readonly List<Style> _styles = new List<Style>();

        internal StyleCollection()
        {
            Normal = new Style("Normal", new Font { Name = "Arial", Size = 10 });
            _styles.Add(Normal);
        }

        internal Style Normal { get; }

        public IEnumerator<Style> GetEnumerator()
        {
            return _styles.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
