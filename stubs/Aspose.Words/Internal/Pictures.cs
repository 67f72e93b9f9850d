// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Aspose.Words.Drawing;

namespace Aspose.Words.Internal
{
    /// <summary>
    /// Turns pictures into shapes: PNG and JPEG bytes are kept as they are, other formats that
    /// System.Drawing reads become PNG.
    /// </summary>
    internal static class Pictures
    {
        internal static Shape ToShape(DocumentBase doc, string fileName, object value)
        {
            byte[] bytes = null;
            if (!string.IsNullOrEmpty(fileName))
            {
                bytes = Read(fileName);
            }
            else if (value is byte[] raw)
            {
                bytes = raw;
            }
            else if (value is Image picture)
            {
                bytes = Encode(picture);
            }
            else if (value is string path && path.Length > 0)
            {
                bytes = Read(path);
            }
            return bytes == null ? null : FromBytes(doc, bytes, -1, -1);
        }

        internal static Shape FromImage(DocumentBase doc, Image image, double width, double height)
        {
            return FromBytes(doc, Encode(image), width, height);
        }

        /// <summary>
        /// Null when the bytes are no picture System.Drawing can read. A size below 0 takes the
        /// picture's own (pixels at its resolution, 96 dpi when it has none), or keeps its aspect
        /// ratio when the other side is given.
        /// </summary>
        internal static Shape FromBytes(DocumentBase doc, byte[] bytes, double width, double height)
        {
            try
            {
                using (var ms = new MemoryStream(bytes))
                using (Image img = Image.FromStream(ms))
                {
                    double dpiX = img.HorizontalResolution > 1 ? img.HorizontalResolution : 96;
                    double dpiY = img.VerticalResolution > 1 ? img.VerticalResolution : 96;
                    double naturalWidth = img.Width * 72.0 / dpiX;
                    double naturalHeight = img.Height * 72.0 / dpiY;
                    if (width <= 0 && height <= 0)
                    {
                        width = naturalWidth;
                        height = naturalHeight;
                    }
                    else if (width <= 0)
                    {
                        width = height * naturalWidth / naturalHeight;
                    }
                    else if (height <= 0)
                    {
                        height = width * naturalHeight / naturalWidth;
                    }
                    if (!IsPng(bytes) && !IsJpeg(bytes))
                    {
                        bytes = Encode(img);
                    }
                }
                return new Shape(doc, bytes, width, height);
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (OutOfMemoryException)
            {
                // What GDI+ throws for a file that is no picture.
                return null;
            }
        }

        internal static bool IsPng(byte[] b)
        {
            return b.Length > 8 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G';
        }

        internal static bool IsJpeg(byte[] b)
        {
            return b.Length > 3 && b[0] == 0xFF && b[1] == 0xD8;
        }

        private static byte[] Read(string fileName)
        {
            return File.Exists(fileName) ? File.ReadAllBytes(fileName) : null;
        }

        private static byte[] Encode(Image image)
        {
            using (var ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }
}
