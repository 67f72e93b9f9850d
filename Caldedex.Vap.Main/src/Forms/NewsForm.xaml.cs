/*
 * Opens as a child window of the given parent and, once loaded, fills its title and HTML body from
 * localized resources.
 */
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Controls.Content;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Caldedex.Vap.Main.Forms
{
    /// <summary>
    /// Interaktionslogik für NewsForm.xaml
    /// </summary>
    public partial class NewsForm : WindowBase
    {
        #region Constructors

        public NewsForm(Window parent)
            : base(parent)
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods

        private void newsFormLoaded(object sender, RoutedEventArgs e)
        {
            // Both texts come from ResMan; the news key appends the host's version setting to
            // Vap.News.Windows., so each version reads its own resource entry.
            Title = ResMan["Vap.News.HeadlineText"];

            // Lade HTML Inhalt anhand der aktuellen VAP-Version ...
            HtmlTextBlockNews.Html = ResMan[string.Format("Vap.News.Windows.{0}", AppHost.Host.Current.Settings.Version)];
        }

        #endregion Methods
    }
}
