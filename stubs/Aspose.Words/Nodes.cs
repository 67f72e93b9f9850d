// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Aspose.Words.Internal;

namespace Aspose.Words
{
    /// <summary>
    /// A node of the document tree: Document > Section > Body/HeaderFooter > Paragraph/Table,
    /// Table > Row > Cell > Paragraph/Table, Paragraph > Run/FieldStart/Shape.
    /// </summary>
    public abstract class Node
    {
        internal DocumentBase Doc;
        internal CompositeNode Parent;

        internal Node(DocumentBase doc)
        {
            Doc = doc;
        }

        public abstract NodeType NodeType { get; }

        public void Remove()
        {
            Parent?.RemoveChild(this);
        }

        /// <summary>
        /// Text gives the plain text (every paragraph ends with CR LF); Doc the markup.
        /// </summary>
        public string ToString(SaveFormat saveFormat)
        {
            if (saveFormat == SaveFormat.Text)
            {
                var sb = new StringBuilder();
                AppendText(sb);
                return sb.ToString();
            }
            if (saveFormat == SaveFormat.Pdf)
            {
                throw new System.NotSupportedException("A node can't be written as PDF on its own.");
            }
            return HtmlWriter.WriteNode(this);
        }

        internal Node NextSibling
        {
            get
            {
                if (Parent == null) return null;
                int i = Parent.Children.IndexOf(this);
                return i + 1 < Parent.Children.Count ? Parent.Children[i + 1] : null;
            }
        }

        internal abstract Node Clone(bool deep, DocumentBase owner);

        internal virtual void AppendText(StringBuilder sb)
        {
        }

        internal virtual VisitorAction Accept(DocumentVisitor visitor)
        {
            return VisitorAction.Continue;
        }

        internal IEnumerable<CompositeNode> Ancestors()
        {
            for (CompositeNode p = Parent; p != null; p = p.Parent)
            {
                yield return p;
            }
        }
    }

    public abstract class CompositeNode : Node
    {
        internal readonly List<Node> Children = new List<Node>();

        internal CompositeNode(DocumentBase doc) : base(doc)
        {
        }

        public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep)
        {
            IEnumerable<Node> nodes = isDeep ? Descendants() : Children;
            // This collection is a list filled once at the time of the call, so nodes added or
            // removed afterwards are not reflected in it. The NodeCollection of Aspose.Words is
            // live and follows such changes.
            return new NodeCollection(nodes.Where(n => n.NodeType == nodeType).ToList());
        }

        internal IEnumerable<Node> Descendants()
        {
            foreach (Node child in Children.ToList())
            {
                yield return child;
                if (child is CompositeNode composite)
                {
                    foreach (Node n in composite.Descendants())
                    {
                        yield return n;
                    }
                }
            }
        }

        internal void AppendChild(Node node)
        {
            InsertAt(Children.Count, node);
        }

        internal void InsertBefore(Node node, Node refNode)
        {
            // Here and in InsertAfter, a refNode that is not a child of this node does not fail.
            // The node goes to the end here, or to the start in InsertAfter. Aspose.Words throws
            // an ArgumentException for such a refNode.
            int i = refNode == null ? -1 : Children.IndexOf(refNode);
            InsertAt(i < 0 ? Children.Count : i, node);
        }

        internal void InsertAfter(Node node, Node refNode)
        {
            int i = refNode == null ? -1 : Children.IndexOf(refNode);
            InsertAt(i < 0 ? 0 : i + 1, node);
        }

        private void InsertAt(int index, Node node)
        {
            // Nothing checks that the node was created by this node's document. Aspose.Words
            // throws an ArgumentException for a node from another document, so callers that move
            // nodes between documents must clone or import them first.
            if (node.Parent != null)
            {
                CompositeNode old = node.Parent;
                int oldIndex = old.Children.IndexOf(node);
                old.RemoveChild(node);
                if (old == this && oldIndex < index) index--;
            }
            Children.Insert(index, node);
            node.Parent = this;
        }

        internal void RemoveChild(Node node)
        {
            Children.Remove(node);
            node.Parent = null;
        }

        internal void CloneChildrenInto(CompositeNode target, DocumentBase owner)
        {
            foreach (Node child in Children)
            {
                Node c = child.Clone(true, owner);
                c.Parent = target;
                target.Children.Add(c);
            }
        }

        internal override void AppendText(StringBuilder sb)
        {
            foreach (Node child in Children)
            {
                child.AppendText(sb);
            }
        }

        /// <summary>
        /// Only the children are visited. No VisitSectionStart, VisitBodyStart or similar start or
        /// end call is made for the composite node itself, and Paragraph adds only
        /// VisitParagraphEnd. Aspose.Words calls the matching start and end methods for each
        /// composite node.
        /// </summary>
        internal override VisitorAction Accept(DocumentVisitor visitor)
        {
            foreach (Node child in Children.ToList())
            {
                if (child.Accept(visitor) == VisitorAction.Stop) return VisitorAction.Stop;
            }
            return VisitorAction.Continue;
        }
    }

    public class NodeCollection : IEnumerable<Node>
    {
        private readonly List<Node> _nodes;

        internal NodeCollection(List<Node> nodes)
        {
            _nodes = nodes;
        }

        public Node[] ToArray()
        {
            return _nodes.ToArray();
        }

        public IEnumerator<Node> GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Section : CompositeNode
    {
        internal Section(DocumentBase doc) : base(doc)
        {
            PageSetup = new PageSetup();
        }

        public override NodeType NodeType => NodeType.Section;

        public PageSetup PageSetup { get; private set; }

        internal Body Body => Children.OfType<Body>().FirstOrDefault();

        internal HeaderFooter Header => Children.OfType<HeaderFooter>().FirstOrDefault(h => h.IsHeader);

        internal HeaderFooter Footer => Children.OfType<HeaderFooter>().FirstOrDefault(h => !h.IsHeader);

        /// <summary>
        /// Moves a copy of the other section's body content to the end of this section's body.
        /// </summary>
        public void AppendContent(Section sourceSection)
        {
            Body target = Body;
            if (target == null)
            {
                target = new Body(Doc);
                AppendChild(target);
            }
            foreach (Node block in sourceSection.Body?.Children.ToList() ?? new List<Node>())
            {
                target.AppendChild(block.Doc == Doc ? block : block.Clone(true, Doc));
            }
        }

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            var s = new Section(owner) { PageSetup = PageSetup.Clone() };
            if (deep) CloneChildrenInto(s, owner);
            return s;
        }

        internal override void AppendText(StringBuilder sb)
        {
            Body?.AppendText(sb);
        }
    }

    public class Body : CompositeNode
    {
        internal Body(DocumentBase doc) : base(doc)
        {
        }

        public override NodeType NodeType => NodeType.Body;

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            var b = new Body(owner);
            if (deep) CloneChildrenInto(b, owner);
            return b;
        }
    }

    /// <summary>
    /// The header or footer of a section, repeated on each of its pages; a section without one
    /// shows the previous section's.
    /// </summary>
    public class HeaderFooter : CompositeNode
    {
        internal readonly bool IsHeader;

        internal HeaderFooter(DocumentBase doc, bool isHeader) : base(doc)
        {
            IsHeader = isHeader;
        }

        public override NodeType NodeType => NodeType.HeaderFooter;

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            var h = new HeaderFooter(owner, IsHeader);
            if (deep) CloneChildrenInto(h, owner);
            return h;
        }

        internal override void AppendText(StringBuilder sb)
        {
        }
    }

    public class Paragraph : CompositeNode
    {
        internal ParagraphAlignment Alignment;
        internal double SpaceBefore;
        internal double SpaceAfter;
        internal double LeftIndent;

        internal Paragraph(DocumentBase doc) : base(doc)
        {
            ParagraphBreakFont = new Font();
        }

        public override NodeType NodeType => NodeType.Paragraph;

        /// <summary>
        /// The font of the paragraph mark; it sets the height of an empty paragraph.
        /// </summary>
        public Font ParagraphBreakFont { get; private set; }

        internal bool IsEmpty => Children.All(c => c is Run r && r.Text.Length == 0);

        internal Paragraph CloneFormatOnly(DocumentBase owner)
        {
            return new Paragraph(owner)
            {
                Alignment = Alignment,
                SpaceBefore = SpaceBefore,
                SpaceAfter = SpaceAfter,
                LeftIndent = LeftIndent,
                ParagraphBreakFont = ParagraphBreakFont.Clone()
            };
        }

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            Paragraph p = CloneFormatOnly(owner);
            if (deep) CloneChildrenInto(p, owner);
            return p;
        }

        internal override void AppendText(StringBuilder sb)
        {
            base.AppendText(sb);
            sb.Append("\r\n");
        }

        internal override VisitorAction Accept(DocumentVisitor visitor)
        {
            if (base.Accept(visitor) == VisitorAction.Stop) return VisitorAction.Stop;
            return visitor.VisitParagraphEnd(this);
        }
    }

    /// <summary>
    /// A piece of text with one font; a line feed in the text is a line break.
    /// </summary>
    public class Run : Node
    {
        internal string Text;

        internal Run(DocumentBase doc, string text, Font font) : base(doc)
        {
            Text = text ?? string.Empty;
            Font = font ?? new Font();
        }

        public override NodeType NodeType => NodeType.Run;

        public Font Font { get; private set; }

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            return new Run(owner, Text, Font.Clone());
        }

        internal override void AppendText(StringBuilder sb)
        {
            sb.Append(Text.Replace("\n", "\r\n"));
        }

        internal override VisitorAction Accept(DocumentVisitor visitor)
        {
            return visitor.VisitRun(this);
        }
    }

    /// <summary>
    /// Named by the font visitor; documents read by this stand-in hold no footnotes.
    /// </summary>
    public class Footnote : Node
    {
        internal Footnote(DocumentBase doc) : base(doc)
        {
        }

        public override NodeType NodeType => NodeType.Footnote;

        public Font Font { get; } = new Font();

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            return new Footnote(owner);
        }

        internal override VisitorAction Accept(DocumentVisitor visitor)
        {
            return visitor.VisitFootnoteEnd(this);
        }
    }

    /// <summary>
    /// Named by the font visitor; documents read by this stand-in hold no special characters.
    /// </summary>
    public class SpecialChar : Node
    {
        internal SpecialChar(DocumentBase doc) : base(doc)
        {
        }

        public override NodeType NodeType => NodeType.SpecialChar;

        public Font Font { get; } = new Font();

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            return new SpecialChar(owner);
        }

        internal override VisitorAction Accept(DocumentVisitor visitor)
        {
            return visitor.VisitSpecialChar(this);
        }
    }

    /// <summary>
    /// The print code's node-changing callbacks implement this; no document is handed one, so
    /// nothing calls them.
    /// </summary>
    public interface INodeChangingCallback
    {
        void NodeInserting(NodeChangingArgs args);

        void NodeInserted(NodeChangingArgs args);

        void NodeRemoving(NodeChangingArgs args);

        void NodeRemoved(NodeChangingArgs args);
    }

    public class NodeChangingArgs
    {
        internal NodeChangingArgs(Node node)
        {
            Node = node;
        }

        public Node Node { get; }
    }
}
