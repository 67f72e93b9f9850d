// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Aspose.Words.Drawing;
using Aspose.Words.Fields;
using Aspose.Words.Internal;
using Aspose.Words.Tables;

namespace Aspose.Words.MailMerging
{
    /// <summary>
    /// Fills the document's merge fields. A region is the part of the document between the merge
    /// fields "TableStart:Name" and "TableEnd:Name": a table row when both stand in one row, else
    /// the paragraphs (or rows) from the one to the other. ExecuteWithRegions repeats a region
    /// once per row of the table of that name; Execute fills the fields outside regions.
    /// </summary>
    public class MailMerge
    {
        private const string TableStart = "TableStart:";
        private const string TableEnd = "TableEnd:";
        private const string ImagePrefix = "Image:";

        private readonly Document _doc;
        private readonly HashSet<Paragraph> _touched = new HashSet<Paragraph>();

        internal MailMerge(Document doc)
        {
            _doc = doc;
        }

        public IFieldMergingCallback FieldMergingCallback { get; set; }

        /// <summary>
        /// Applied at the end of each Execute: unused fields are those outside regions that are
        /// still unmerged (and, in a region just merged, those with no column); unused regions are
        /// those left after ExecuteWithRegions; empty paragraphs are those that the merge emptied.
        /// </summary>
        public MailMergeCleanupOptions CleanupOptions { get; set; }

        /// <summary>
        /// Fills the fields outside regions from the first row; every further row gets a copy of
        /// the document's sections, starting on a new page.
        /// </summary>
        public void Execute(DataTable table)
        {
            List<Node> original = table.Rows.Count > 1 ? _doc.Children.Select(s => s.Clone(true, _doc)).ToList() : null;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                List<Node> scope = _doc.Children.ToList();
                if (i > 0)
                {
                    scope = original.Select(s => s.Clone(true, _doc)).ToList();
                    ((Section)scope[0]).PageSetup.SectionStart = SectionStart.NewPage;
                    scope.ForEach(_doc.AppendChild);
                }
                MergeOutsideRegions(scope, Record(table, table.Rows[i]), i);
            }
            Cleanup(false);
        }

        /// <summary>
        /// Repeats each region named as the table once per row (no row: the region goes).
        /// </summary>
        public void ExecuteWithRegions(DataTable table)
        {
            foreach (Region region in FindRegions().Where(r => string.Equals(r.Name, table.TableName, StringComparison.OrdinalIgnoreCase)))
            {
                MergeRegion(region, table);
            }
            Cleanup(true);
        }

        private static Dictionary<string, object> Record(DataTable table, DataRow row)
        {
            var record = new Dictionary<string, object>(StringComparer.Ordinal);
            foreach (DataColumn column in table.Columns)
            {
                record[column.ColumnName] = row[column];
            }
            return record;
        }

        private void MergeOutsideRegions(List<Node> scope, Dictionary<string, object> record, int recordIndex)
        {
            foreach (FieldStart field in MergeFields(scope, true))
            {
                if (field.Parent == null) continue;
                string key = ColumnName(field.MergeName);
                if (TryGet(record, key, out object value))
                {
                    MergeField(field, key, value, string.Empty, recordIndex);
                }
            }
        }

        private void MergeRegion(Region region, DataTable table)
        {
            List<Node> unit = UnitOf(region);
            CompositeNode parent = unit[0].Parent;
            Node anchor = unit[0];
            for (int i = 0; i < table.Rows.Count; i++)
            {
                Dictionary<string, object> record = Record(table, table.Rows[i]);
                List<Node> copy = unit.Select(n => n.Clone(true, _doc)).ToList();
                foreach (Node n in copy)
                {
                    parent.InsertBefore(n, anchor);
                }
                foreach (FieldStart field in MergeFields(copy, false).ToList())
                {
                    if (field.Parent == null) continue;
                    string name = field.MergeName;
                    if (IsMarker(name))
                    {
                        RemoveField(field);
                        continue;
                    }
                    string key = ColumnName(name);
                    if (TryGet(record, key, out object value))
                    {
                        MergeField(field, key, value, table.TableName, i);
                    }
                    else if ((CleanupOptions & MailMergeCleanupOptions.RemoveUnusedFields) != 0)
                    {
                        RemoveField(field);
                    }
                }
            }
            foreach (Node n in unit)
            {
                n.Remove();
            }
        }

        private void MergeField(FieldStart fieldStart, string key, object value, string tableName, int recordIndex)
        {
            var field = new Field(fieldStart);
            string documentName = fieldStart.MergeName;
            if (documentName.StartsWith(ImagePrefix, StringComparison.OrdinalIgnoreCase))
            {
                var e = new ImageFieldMergingArgs(_doc, field, key, documentName, value, tableName, recordIndex);
                FieldMergingCallback?.ImageFieldMerging(e);
                if (fieldStart.Parent == null) return;
                Shape shape = Pictures.ToShape(_doc, e.ImageFileName, value);
                if (shape != null)
                {
                    fieldStart.Parent.InsertBefore(shape, fieldStart);
                }
                RemoveField(fieldStart);
            }
            else
            {
                var args = new FieldMergingArgs(_doc, field, key, documentName, value, tableName, recordIndex, ToText(value));
                FieldMergingCallback?.FieldMerging(args);
                if (fieldStart.Parent == null) return;
                if (!string.IsNullOrEmpty(args.Text))
                {
                    string text = args.Text.Replace("\r\n", "\n").Replace('\r', '\n');
                    fieldStart.Parent.InsertBefore(new Run(_doc, text, fieldStart.Font.Clone()), fieldStart);
                }
                RemoveField(fieldStart);
            }
        }

        private void RemoveField(FieldStart field)
        {
            if (field.Parent is Paragraph paragraph)
            {
                _touched.Add(paragraph);
            }
            field.Remove();
        }

        private void Cleanup(bool afterRegions)
        {
            if (afterRegions && (CleanupOptions & MailMergeCleanupOptions.RemoveUnusedRegions) != 0)
            {
                foreach (Region region in FindRegions())
                {
                    foreach (Node n in UnitOf(region))
                    {
                        n.Remove();
                    }
                }
            }
            if ((CleanupOptions & MailMergeCleanupOptions.RemoveUnusedFields) != 0)
            {
                foreach (FieldStart field in MergeFields(_doc.Children.ToList(), true).ToList())
                {
                    RemoveField(field);
                }
            }
            if ((CleanupOptions & MailMergeCleanupOptions.RemoveEmptyParagraphs) != 0)
            {
                foreach (Paragraph paragraph in _touched)
                {
                    CompositeNode parent = paragraph.Parent;
                    if (parent != null && paragraph.IsEmpty && parent.Children.Count > 1 && paragraph.Ancestors().Contains(_doc))
                    {
                        paragraph.Remove();
                    }
                }
                _touched.Clear();
            }
        }

        /// <summary>
        /// The merge fields under the given nodes in document order, without region markers; with
        /// outsideRegions only those not inside a region.
        /// </summary>
        private static IEnumerable<FieldStart> MergeFields(List<Node> scope, bool outsideRegions)
        {
            int depth = 0;
            var result = new List<FieldStart>();
            foreach (Node node in scope.SelectMany(n => n is CompositeNode c ? new[] { n }.Concat(c.Descendants()) : new[] { n }))
            {
                if (!(node is FieldStart field) || !field.IsMergeField) continue;
                string name = field.MergeName;
                if (name.StartsWith(TableStart, StringComparison.OrdinalIgnoreCase))
                {
                    depth++;
                    if (!outsideRegions) result.Add(field);
                }
                else if (name.StartsWith(TableEnd, StringComparison.OrdinalIgnoreCase))
                {
                    depth = Math.Max(0, depth - 1);
                    if (!outsideRegions) result.Add(field);
                }
                else if (!outsideRegions || depth == 0)
                {
                    result.Add(field);
                }
            }
            return result;
        }

        private static bool IsMarker(string name)
        {
            return name.StartsWith(TableStart, StringComparison.OrdinalIgnoreCase) || name.StartsWith(TableEnd, StringComparison.OrdinalIgnoreCase);
        }

        private static string ColumnName(string documentName)
        {
            return documentName.StartsWith(ImagePrefix, StringComparison.OrdinalIgnoreCase) ? documentName.Substring(ImagePrefix.Length) : documentName;
        }

        /// <summary>
        /// Field names match columns regardless of case, unless a column has the very name (a table
        /// may hold both "Von" and "von").
        /// </summary>
        private static bool TryGet(Dictionary<string, object> record, string key, out object value)
        {
            if (record.TryGetValue(key, out value))
            {
                return true;
            }
            foreach (KeyValuePair<string, object> pair in record)
            {
                if (string.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase))
                {
                    value = pair.Value;
                    return true;
                }
            }
            return false;
        }

        private static string ToText(object value)
        {
            if (value == null || value is DBNull) return string.Empty;
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The outermost regions of the document, in order.
        /// </summary>
        private List<Region> FindRegions()
        {
            var regions = new List<Region>();
            Region open = null;
            int depth = 0;
            foreach (FieldStart field in _doc.Descendants().OfType<FieldStart>().Where(f => f.IsMergeField))
            {
                string name = field.MergeName;
                if (name.StartsWith(TableStart, StringComparison.OrdinalIgnoreCase))
                {
                    if (depth == 0) open = new Region(name.Substring(TableStart.Length), field);
                    depth++;
                }
                else if (name.StartsWith(TableEnd, StringComparison.OrdinalIgnoreCase) && depth > 0)
                {
                    depth--;
                    if (depth == 0)
                    {
                        open.End = field;
                        regions.Add(open);
                    }
                }
            }
            return regions;
        }

        /// <summary>
        /// The nodes one copy of the region is made of: the table row holding both markers, or
        /// the run of siblings from the one holding the start marker to the one holding the end.
        /// </summary>
        private static List<Node> UnitOf(Region region)
        {
            List<Node> startChain = new List<Node> { region.Start }.Concat(region.Start.Ancestors()).ToList();
            var endChain = new List<Node> { region.End }.Concat(region.End.Ancestors()).ToList();
            CompositeNode common = startChain.OfType<CompositeNode>().First(endChain.Contains);
            for (CompositeNode c = common; c is Row || c is Cell || c is Paragraph; c = c.Parent)
            {
                if (c is Row) return new List<Node> { c };
            }
            if (common is Paragraph) return new List<Node> { common };
            Node first = startChain[startChain.IndexOf(common) - 1];
            Node last = endChain[endChain.IndexOf(common) - 1];
            int from = common.Children.IndexOf(first);
            int to = common.Children.IndexOf(last);
            return common.Children.GetRange(from, to - from + 1);
        }

        private sealed class Region
        {
            internal Region(string name, FieldStart start)
            {
                Name = name;
                Start = start;
            }

            internal string Name { get; }

            internal FieldStart Start { get; }

            internal FieldStart End { get; set; }
        }
    }
}
