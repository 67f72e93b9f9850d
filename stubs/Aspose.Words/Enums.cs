// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
namespace Aspose.Words
{
    public enum NodeType
    {
        Document,
        Section,
        Body,
        HeaderFooter,
        Paragraph,
        Run,
        Table,
        Row,
        Cell,
        Shape,
        FieldStart,
        FieldSeparator,
        FieldEnd,
        FormField,
        Footnote,
        SpecialChar
    }

    /// <summary>
    /// Doc is written as an HTML page that Word opens and this stand-in reads back; Text is the
    /// plain body text.
    /// </summary>
    public enum SaveFormat
    {
        Doc,
        Pdf,
        Text
    }

    public enum ImportFormatMode
    {
        KeepSourceFormatting
    }

    public enum SectionStart
    {
        Continuous,
        NewPage
    }

    public enum VisitorAction
    {
        Continue,
        Stop
    }

    public enum LineStyle
    {
        None,
        Single
    }

    public enum BorderType
    {
        Left,
        Right,
        Top,
        Bottom,
        Horizontal,
        Vertical
    }

    internal enum ParagraphAlignment
    {
        Left,
        Center,
        Right
    }
}
