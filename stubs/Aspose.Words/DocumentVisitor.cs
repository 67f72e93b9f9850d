// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
using Aspose.Words.Fields;

namespace Aspose.Words
{
    /// <summary>
    /// Document.Accept walks the tree in order and calls the method for each node met; a
    /// paragraph's end is visited after its content.
    /// </summary>
    public abstract class DocumentVisitor
    {
        public virtual VisitorAction VisitRun(Run run)
        {
            return VisitorAction.Continue;
        }

        public virtual VisitorAction VisitParagraphEnd(Paragraph paragraph)
        {
            return VisitorAction.Continue;
        }

        public virtual VisitorAction VisitFieldStart(FieldStart fieldStart)
        {
            return VisitorAction.Continue;
        }

        public virtual VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
        {
            return VisitorAction.Continue;
        }

        public virtual VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
        {
            return VisitorAction.Continue;
        }

        public virtual VisitorAction VisitFootnoteEnd(Footnote footnote)
        {
            return VisitorAction.Continue;
        }

        public virtual VisitorAction VisitFormField(FormField formField)
        {
            return VisitorAction.Continue;
        }

        public virtual VisitorAction VisitSpecialChar(SpecialChar specialChar)
        {
            return VisitorAction.Continue;
        }
    }
}
