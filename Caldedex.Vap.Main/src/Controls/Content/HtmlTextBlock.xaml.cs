/*
 * Displays a small subset of HTML as a read-only flow document. Setting Html fires the change
 * callback, which calls SetHtml. SetHtml strips the disallowed tags, converts the remaining markup
 * to XAML with HtmlXamlConverter, and loads it into a new FlowDocument shown by FlowDocumentHtml.
 * Hyperlink clicks inside that document are handed to the system.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Navigation;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Tools.Microsoft;
using Zeta.EnterpriseLibrary.Tools;
using Clipboard=System.Windows.Clipboard;
using TextBox=System.Windows.Controls.TextBox;

namespace Caldedex.Vap.Main.Controls.Content
{
  /// <summary>
  /// Interaction logic for HtmlTextBlock.xaml
  /// </summary>
  public partial class HtmlTextBlock
  {

    #region dependency properties

    public static readonly DependencyProperty HtmlProperty =
        DependencyProperty.Register(
                "Html",
                typeof(string),
                typeof(HtmlTextBlock),
                new PropertyMetadata(string.Empty, htmlChangedCallback));

    #endregion


    #region * constructor

    public HtmlTextBlock()
    {
      InitializeComponent();
    }

    #endregion


    #region * dependency properties callbacks

    /// <summary>
    /// Objects of other types are ignored. A null new value is passed on, and SetHtml treats it as
    /// empty and clears the document.
    /// </summary>
    private static void htmlChangedCallback(DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      if (d is HtmlTextBlock)
      {
        var ctrl = d as HtmlTextBlock;
        ctrl.SetHtml((string)e.NewValue);
      }
    }

    #endregion

    
    #region event handlers

    /// <summary>
    /// Opens the link with the system's default handler. It marks the event handled even when Uri
    /// is null, so the request does not route further up the tree.
    /// </summary>
    private void UserControlBase_RequestNavigate(object sender, RequestNavigateEventArgs e)
    {
      if (e.Uri != null)
      {
        Process.Start(e.Uri.ToString());
      }
      e.Handled = true;
    }

    #endregion


    #region * properties

    public string Html
    {
      get { return (string)GetValue(HtmlProperty); }
      set { SetValue(HtmlProperty, value); }
    }

    /// <summary>
    /// When called directly, the Html property keeps its old value. Each call builds a fresh
    /// document that copies the control's current font size and family, so later font changes only
    /// show after the next call.
    /// </summary>
    public void SetHtml(string html)
    {
      if (string.IsNullOrWhiteSpace(html))
      {
        FlowDocumentHtml.Document = null;
        return;
      }

      var flowDocument = new FlowDocument {FontSize = FontSize, FontFamily = FontFamily, PagePadding = new Thickness(0, 0, 0, 0)};
      var convertedToXaml = HtmlXamlConverter.ConvertHtmlToXamlFull(preformatHtml(html), false);
      using (var stream = new MemoryStream(new UTF8Encoding().GetBytes(convertedToXaml)))
      {
        var range = new TextRange(flowDocument.ContentStart, flowDocument.ContentEnd);
        range.Load(stream, DataFormats.Xaml);
      }
      FlowDocumentHtml.Document = flowDocument;
    }

    /// <summary>
    /// Removes every tag whose name does not start with one of the listed names, while the text
    /// between tags stays. For example "&lt;div&gt;Hi&lt;/div&gt;" becomes "Hi" and
    /// "&lt;b&gt;Hi&lt;/b&gt;" is left as it is.
    /// </summary>
    private string preformatHtml(string html)
    {
      // remove all html tags except ones listed in match regex
      html = StringHelper.RXReplace(html, @"<(?!br|br/|em|strong|i|b|ul|li|p|a|/em|/strong|/i|/b|/ul|/li|/p|/a)[^>]*>",
                             string.Empty, "gsi");

      return html;
    }

    #endregion
  }
}
