// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
namespace Aspose.Words.Drawing
{
    /// <summary>
    /// An inline picture. Width and height are in points; below 0 means the picture's own size.
    /// </summary>
    public class Shape : Node
    {
        internal readonly byte[] ImageBytes;
        internal readonly double Width;
        internal readonly double Height;

        internal Shape(DocumentBase doc, byte[] imageBytes, double width, double height) : base(doc)
        {
            ImageBytes = imageBytes;
            Width = width;
            Height = height;
        }

        public override NodeType NodeType => NodeType.Shape;

        internal override Node Clone(bool deep, DocumentBase owner)
        {
            return new Shape(owner, ImageBytes, Width, Height);
        }
    }
}
