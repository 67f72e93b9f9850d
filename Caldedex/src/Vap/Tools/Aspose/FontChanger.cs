/*
 * Walks an Aspose.Words document as a DocumentVisitor and sets one font name on every node type it
 * overrides: runs, special characters, field starts, separators and ends, form fields, footnote
 * ends and paragraph marks. Each visit calls one shared helper and returns Continue, so a single
 * Accept on a document or node changes the whole subtree. Node types without an override keep
 * their font.
 */
using Aspose.Words;
using Aspose.Words.Fields;


namespace Caldedex.Vap.Tools.Aspose
{
    /// <summary>
    /// Sets the font name of all visited nodes.
    /// </summary>
    public class FontChanger : DocumentVisitor
    {
        /// <summary>
        /// The Arial initializer never survives, because the only constructor overwrites it with
        /// its argument, null included.
        /// </summary>
        private readonly string mFontName = "Arial";

        public FontChanger(string fontName)
        {
            mFontName = fontName;
        }

        public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
        {
            ChangeFont(fieldEnd.Font);
            return VisitorAction.Continue;
        }

        public override VisitorAction VisitFieldSeparator(
          FieldSeparator fieldSeparator)
        {
            ChangeFont(fieldSeparator.Font);
            return VisitorAction.Continue;
        }

        public override VisitorAction VisitFieldStart(FieldStart fieldStart)
        {
            ChangeFont(fieldStart.Font);
            return VisitorAction.Continue;
        }

        public override VisitorAction VisitFootnoteEnd(Footnote footnote)
        {
            ChangeFont(footnote.Font);
            return VisitorAction.Continue;
        }

        public override VisitorAction VisitFormField(FormField formField)
        {
            ChangeFont(formField.Font);
            return VisitorAction.Continue;
        }

        public override VisitorAction VisitParagraphEnd(Paragraph paragraph)
        {
            // A paragraph mark carries its own font through ParagraphBreakFont, separate from the
            // fonts of the paragraph's runs.
            ChangeFont(paragraph.ParagraphBreakFont);
            return VisitorAction.Continue;
        }

        public override VisitorAction VisitRun(Run run)
        {
            ChangeFont(run.Font);
            return VisitorAction.Continue;
        }

        public override VisitorAction VisitSpecialChar(SpecialChar specialChar)
        {
            ChangeFont(specialChar.Font);
            return VisitorAction.Continue;
        }

        private void ChangeFont(Font font)
        {
            font.Name = mFontName;
        }
    }
} // ns
