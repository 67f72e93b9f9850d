/*
 * Displays tender text supplied as HTML and can export it to a Word document. Setting Html keeps
 * the raw string and renders it by converting it to XAML and loading that into a new FlowDocument.
 * The export link builds a separate document from the same stored HTML with Aspose.Words, saves it
 * to a temporary file and starts that file by path.
 */
namespace Caldedex.Vap.Main.Controls.Content
{
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using Caldedex.Vap.Main.Code.Base;
    using Caldedex.Vap.Runtime.Windows.Controls;
    using Caldedex.Vap.Tools.Microsoft;

    using Zeta.EnterpriseLibrary.Common.IO;

    using ZetaLongPaths;

    public partial class TenderTextControl : UserControlBase
    {
        #region Fields

        /// <summary>
        /// Raw HTML as last set; the getter returns this string, never the converted XAML.
        /// </summary>
        private string _html;

        #endregion

        #region Constructors and Destructors

        public TenderTextControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public Properties

        public string Html
        {
            get
            {
                return this._html;
            }

            set
            {
                this.setHtml(value);
            }
        }

        #endregion

        #region Methods

        private void exportTenderText()
        {
            var builder = new Aspose.Words.DocumentBuilder();
            // Formatting is reset before the font is set, so the export uses only the control's
            // font family at a fixed 10 pt.
            builder.Font.ClearFormatting();
            builder.Font.Name = this.FontFamily.ToString();
            builder.Font.Size = 10;
            builder.InsertHtml(this._html);

            // Saved in the binary Doc format under a temporary name, then started by its path so
            // the system opens it.
            ZlpFileInfo file = PathHelper.GetTempFileName("doc");
            builder.Document.Save(file.FullName, Aspose.Words.SaveFormat.Doc);

            Process.Start(file.FullName);

        }

        private void hyperlinkExportClick(object sender, RoutedEventArgs e)
        {
            // The wait cursor is disposed, restoring the pointer, even if the export throws.
            using (new WaitCursor())
            {
                this.exportTenderText();
            }
            // Marks the routed click as handled so it does not bubble further.
            e.Handled = true;
        }

        private void setHtml(string value)
        {
            this._html = value;

            // Takes the font size and family from this control and removes the page padding, so
            // the text lines up with the surrounding layout.
            var document = new FlowDocument
            {
                FontSize = this.FontSize,
                FontFamily = this.FontFamily,
                PagePadding = new Thickness(0, 0, 0, 0)
            };

            // The XAML is encoded as UTF-8 into a stream because TextRange.Load reads from a
            // stream.
            var xamlText = HtmlXamlConverter.ConvertHtmlToXamlFull(this._html, false);
            var stream = new MemoryStream(new UTF8Encoding().GetBytes(xamlText));

            using (stream)
            {
                // The range spans the whole new document, so loading replaces all of its content.
                var range = new TextRange(document.ContentStart, document.ContentEnd);
                range.Load(stream, DataFormats.Xaml);
            }

            // A new document is assigned on every set, so the previous content is discarded.
            this.TextBoxAdvertisementText.Document = document;
        }

        #endregion
    }
}
