// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace Aspose.Words.Tables
{
    public class Table : CompositeNode
    {
        internal readonly Border[] Borders = new Border[6];

        internal Table(DocumentBase doc) : base(doc)
        {
            for (int i = 0; i < Borders.Length; i++)
            {
                Borders[i] = new Border();
            }
            PreferredWidth = PreferredWidth.Auto;
        }

        public override NodeType NodeType => NodeType.Table;

        /// <summary>
        /// Each read gives a new snapshot of the rows present at that moment, which can only be
        /// enumerated; in Aspose.Words the RowCollection is live.
        /// </summary>
        public RowCollection Rows => new RowCollection(this);

        /// <summary>
        /// Auto and 100 % both fill the width the table stands in.
        /// </summary>
        public PreferredWidth PreferredWidth { get; set; }

        public void SetBorders(LineStyle lineStyle, double lineWidth, Color color)
        {
            foreach (Border border in Borders)
            {
                border.Set(lineStyle, lineWidth, color);
            }
        }

        /// <summary>
        /// isOverrideCellBorders is ignored, so only the table's own border of that type changes;
        /// in Aspose.Words, true also removes the borders set on the cells.
        /// </summary>
        public void SetBorder(BorderType borderType, LineStyle lineStyle, double lineWidth, Color color, bool isOverrideCellBorders)
        {
            Borders[(int)borderType].Set(lineStyle, lineWidth, color);
        }

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            var t = new Table(owner) { PreferredWidth = PreferredWidth };
            for (int i = 0; i < Borders.Length; i++)
            {
                t.Borders[i].Set(Borders[i].LineStyle, Borders[i].Width, Borders[i].Color);
            }
            if (deep) CloneChildrenInto(t, owner);
            return t;
        }
    }

    public class Row : CompositeNode
    {
        internal Row(DocumentBase doc) : base(doc)
        {
        }

        public override NodeType NodeType => NodeType.Row;

        /// <summary>
        /// A snapshot as well, unlike the live CellCollection of Aspose.Words.
        /// </summary>
        public CellCollection Cells => new CellCollection(this);

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            var r = new Row(owner);
            if (deep) CloneChildrenInto(r, owner);
            return r;
        }

        internal override void AppendText(StringBuilder sb)
        {
            foreach (Node cell in Children)
            {
                cell.AppendText(sb);
            }
        }
    }

    public class Cell : CompositeNode
    {
        internal int ColSpan = 1;

        internal Cell(DocumentBase doc) : base(doc)
        {
            CellFormat = new CellFormat();
        }

        public override NodeType NodeType => NodeType.Cell;

        public CellFormat CellFormat { get; }

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            var c = new Cell(owner) { ColSpan = ColSpan };
            CellFormat.CopyTo(c.CellFormat);
            if (deep) CloneChildrenInto(c, owner);
            return c;
        }
    }

    public class RowCollection : IEnumerable<Row>
    {
        private readonly List<Row> _rows;

        internal RowCollection(Table table)
        {
            _rows = table.Children.OfType<Row>().ToList();
        }

        public IEnumerator<Row> GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class CellCollection : IEnumerable<Cell>
    {
        private readonly List<Cell> _cells;

        internal CellCollection(Row row)
        {
            _cells = row.Children.OfType<Cell>().ToList();
        }

        public IEnumerator<Cell> GetEnumerator()
        {
            return _cells.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Cell formatting. The builder's cell format is the one new cells start from; while the
    /// builder's cursor is in a cell, a change also applies to that cell.
    /// </summary>
    public class CellFormat
    {
        internal const double DefaultVerticalPadding = 1;
        internal const double DefaultHorizontalPadding = 3;

        private double _top = DefaultVerticalPadding;
        private double _bottom = DefaultVerticalPadding;
        private CellFormat _mirror;

        internal double LeftPadding = DefaultHorizontalPadding;
        internal double RightPadding = DefaultHorizontalPadding;
        internal PreferredWidth Width = PreferredWidth.Auto;

        internal CellFormat()
        {
            Shading = new Shading();
        }

        public Shading Shading { get; }

        public double TopPadding
        {
            get { return _top; }
            set
            {
                _top = value;
                if (_mirror != null) _mirror.TopPadding = value;
            }
        }

        public double BottomPadding
        {
            get { return _bottom; }
            set
            {
                _bottom = value;
                if (_mirror != null) _mirror.BottomPadding = value;
            }
        }

        /// <summary>
        /// Only the vertical padding and the background colour are reset, while left and right
        /// padding and the preferred width are kept; Aspose.Words resets the cell formatting to its
        /// defaults apart from the width.
        /// </summary>
        public void ClearFormatting()
        {
            _top = DefaultVerticalPadding;
            _bottom = DefaultVerticalPadding;
            Shading.BackgroundPatternColor = Color.Empty;
            _mirror?.ClearFormatting();
        }

        internal void Link(CellFormat cellAtCursor)
        {
            _mirror = cellAtCursor;
            Shading.Mirror = cellAtCursor?.Shading;
        }

        internal void CopyTo(CellFormat target)
        {
            target._top = _top;
            target._bottom = _bottom;
            target.LeftPadding = LeftPadding;
            target.RightPadding = RightPadding;
            target.Width = Width;
            Shading mirror = target.Shading.Mirror;
            target.Shading.Mirror = null;
            target.Shading.BackgroundPatternColor = Shading.BackgroundPatternColor;
            target.Shading.Mirror = mirror;
        }
    }

    public struct PreferredWidth
    {
        internal readonly bool IsPercent;
        internal readonly double Value;

        private PreferredWidth(bool isPercent, double value)
        {
            IsPercent = isPercent;
            Value = value;
        }

        internal static PreferredWidth Auto => new PreferredWidth(false, 0);

        internal bool IsAuto => !IsPercent && Value <= 0;

        public static PreferredWidth FromPercent(double percent)
        {
            return new PreferredWidth(true, percent);
        }

        internal static PreferredWidth FromPoints(double points)
        {
            return new PreferredWidth(false, points);
        }
    }

    internal class Border
    {
        internal LineStyle LineStyle = LineStyle.None;
        internal double Width;
        internal Color Color = Color.Black;

        internal void Set(LineStyle lineStyle, double width, Color color)
        {
            LineStyle = lineStyle;
            Width = width;
            Color = color;
        }
    }
}
