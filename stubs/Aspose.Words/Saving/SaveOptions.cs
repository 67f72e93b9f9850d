// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
namespace Aspose.Words.Saving
{
    public abstract class SaveOptions
    {
        public SaveFormat SaveFormat { get; set; }

        internal static SaveOptions For(SaveFormat saveFormat)
        {
            return saveFormat == SaveFormat.Pdf ? (SaveOptions)new PdfSaveOptions() : new PlainSaveOptions { SaveFormat = saveFormat };
        }

        private sealed class PlainSaveOptions : SaveOptions
        {
        }
    }

    /// <summary>
    /// PDF output through PDFsharp. With TextCompression None the page content (and its text, in
    /// WinAnsi where the characters allow) stays readable in the file.
    /// </summary>
    public class PdfSaveOptions : SaveOptions
    {
        public PdfSaveOptions()
        {
            SaveFormat = SaveFormat.Pdf;
        }

        /// <summary>
        /// False embeds only the glyphs used.
        /// </summary>
        public bool EmbedFullFonts { get; set; }

        /// <summary>
        /// Pictures are written as they are given; the value is kept for the caller only.
        /// </summary>
        public int JpegQuality { get; set; } = 95;

        public PdfTextCompression TextCompression { get; set; } = PdfTextCompression.Flate;
    }

    public enum PdfTextCompression
    {
        None,
        Flate
    }
}
