/*
 * A separate window that shows one article with its predefined values. Once loaded, it takes its
 * title from the host settings and the article's description and adds an ArticleControl. It closes
 * itself when that control raises NavBack.
 */
using System.Windows;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Main.Code.Data;
using Caldedex.Vap.Main.Controls.Content.Article;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.Windows.Controls;

namespace Caldedex.Vap.Main.Forms
{
  /// <summary>
  /// Interaction logic for AltArticleForm.xaml
  /// </summary>
  public partial class AltArticleForm
  {
    readonly Article _article;
    readonly PredefinedValueCollection _values;

    public AltArticleForm(Article article, PredefinedValueCollection values)
    {
      InitializeComponent();
      _article = article;
      _values = values;
    }

    private void altArticleFormLoaded(object sender, RoutedEventArgs e)
    {
      using (new WaitCursor())
      {
        Title = string.Format(
          "{0} {1} - {2}",
          Host.Current.Settings.ApplicationTitle,
          Host.Current.Settings.ApplicationVersion,
          _article.Description1);

        var ctl = new ArticleControl(true);
        ctl.NavBack += articleControlNavBack;
        ctl.Load(_article, _values);
        dockPanelContent.Children.Add(ctl);
      }
    }

    /// <summary>
    /// Marks the event handled so the back request stops at this window and is not routed further.
    /// </summary>
    private void articleControlNavBack(object sender, RoutedEventArgs e)
    {
      Close();
      e.Handled = true;
    }

  }
}
