// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
using System;
using System.Text;

namespace Aspose.Words.Fields
{
    /// <summary>
    /// A field in a paragraph: "MERGEFIELD Name" (an image field is named "Image:Name"), "PAGE" or
    /// "NUMPAGES". The stand-in keeps a whole field in this one node.
    /// </summary>
    public class FieldStart : Node
    {
        internal readonly string Code;

        internal FieldStart(DocumentBase doc, string code, Font font) : base(doc)
        {
            Code = (code ?? string.Empty).Trim();
            Font = font ?? new Font();
        }

        public override NodeType NodeType => NodeType.FieldStart;

        public Font Font { get; private set; }

        internal bool IsMergeField => Keyword == "MERGEFIELD";

        internal string Keyword
        {
            get
            {
                int space = Code.IndexOf(' ');
                return (space < 0 ? Code : Code.Substring(0, space)).ToUpperInvariant();
            }
        }

        /// <summary>
        /// The merge field's name as written in the document, e.g. "Html:Value" or "TableStart:Values".
        /// </summary>
        internal string MergeName
        {
            get
            {
                string rest = Code.Length > 10 ? Code.Substring(10).Trim() : string.Empty;
                if (rest.StartsWith("\""))
                {
                    int end = rest.IndexOf('"', 1);
                    return end > 0 ? rest.Substring(1, end - 1) : rest.Trim('"');
                }
                int space = rest.IndexOf(' ');
                return space < 0 ? rest : rest.Substring(0, space);
            }
        }

        /// <summary>
        /// What Word shows for the field before it is merged or updated.
        /// </summary>
        internal string DisplayText => IsMergeField ? "\u00AB" + MergeName + "\u00BB" : string.Empty;

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            return new FieldStart(owner, Code, Font.Clone());
        }

        internal override void AppendText(StringBuilder sb)
        {
            sb.Append(DisplayText);
        }

        internal override VisitorAction Accept(DocumentVisitor visitor)
        {
            return visitor.VisitFieldStart(this);
        }
    }

    /// <summary>
    /// Named by the font visitor; a field is held in its FieldStart here, so none is made.
    /// </summary>
    public class FieldSeparator : Node
    {
        internal FieldSeparator(DocumentBase doc) : base(doc)
        {
        }

        public override NodeType NodeType => NodeType.FieldSeparator;

        public Font Font { get; } = new Font();

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            return new FieldSeparator(owner);
        }

        internal override VisitorAction Accept(DocumentVisitor visitor)
        {
            return visitor.VisitFieldSeparator(this);
        }
    }

    /// <summary>
    /// Named by the font visitor; a field is held in its FieldStart here, so none is made.
    /// </summary>
    public class FieldEnd : Node
    {
        internal FieldEnd(DocumentBase doc) : base(doc)
        {
        }

        public override NodeType NodeType => NodeType.FieldEnd;

        public Font Font { get; } = new Font();

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            return new FieldEnd(owner);
        }

        internal override VisitorAction Accept(DocumentVisitor visitor)
        {
            return visitor.VisitFieldEnd(this);
        }
    }

    /// <summary>
    /// Named by the font visitor; documents read by this stand-in hold no form fields.
    /// </summary>
    public class FormField : Node
    {
        internal FormField(DocumentBase doc) : base(doc)
        {
        }

        public override NodeType NodeType => NodeType.FormField;

        public Font Font { get; } = new Font();

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            return new FormField(owner);
        }

        internal override VisitorAction Accept(DocumentVisitor visitor)
        {
            return visitor.VisitFormField(this);
        }
    }

    /// <summary>
    /// The field being merged.
    /// </summary>
    public class Field
    {
        internal Field(FieldStart start)
        {
            Start = start;
        }

        internal FieldStart Start { get; }

        /// <summary>
        /// Takes the field out of the document; the merge then leaves nothing in its place.
        /// </summary>
        public void Remove()
        {
            Start.Remove();
        }
    }
}
