/*
 * Shows one article size as a headline, a localized HTML description, an optional product-group
 * image and a grid of matching articles, either all of them or only those with one stroke volume.
 * Each Load overload fills the grid through createDataSource, which also raises two flags as it
 * scans the articles. updateUI then reads those flags to show or collapse the kW and
 * predecessor-type columns, so it must run after the data source is built. Hyperlinks in the grid
 * hand their command parameter to the parent ContentPanel, and the back link raises the
 * back-navigation event.
 */
namespace Caldedex.Vap.Main.Controls.Content
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Media;
    using Caldedex.Vap.Runtime.DAL.Objects.Article;
    using Caldedex.Vap.Runtime.DAL.Objects.ProductGroup;
    using Caldedex.Vap.Main.Code.Base;
    using Caldedex.Vap.Main.Code.Helper;
    using Caldedex.Vap.Main.Code.ListItems;
    using Caldedex.Vap.Main.Code.Localization;
    using Caldedex.Vap.Runtime.BLL.Base.AppHost;
    using Caldedex.Vap.Runtime.Windows.Controls;
    using Zeta.EnterpriseLibrary.Common.IO;

    /// <summary>
    /// Displays the articles of the selected article size.
    /// </summary>
    public partial class ArticleSizeControl : UserControlBase
    {
        #region fields

        /// <summary>
        /// Set to true by createDataSource when any listed article has a non-empty predecessor
        /// type; updateUI uses it to show grid column 3.
        /// </summary>
        private bool mHasAnyPredecessorTypes = false;
        /// <summary>
        /// Set to true by createDataSource when any listed article's kW rounds to a non-zero value;
        /// updateUI uses it to show grid column 1.
        /// </summary>
        private bool mHasAnyValidKw = false;

        #endregion

        #region ctor.

        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleSizeControl"/> class.
        /// </summary>
        public ArticleSizeControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region functions

        /// <summary>
        /// Loads the specified item.
        /// </summary>
        /// <param name="size">The item.</param>
        public void Load(ArticleSizeListItem size)
        {
            this.Headline.Text = size.Size;
            this.DataGridArticles.ItemsSource = this.createDataSource(size);
            this.TextBlockDescription.SetBinding(
                                                HtmlTextBlock.HtmlProperty,
                                                new Binding("Value") { Source = new TextLocalizationMlValue(size.Item.ProductGroup.DescriptionShortMl) });
            // A null image source, returned when the file is missing, makes updateUI collapse the
            // image.
            this.ImageSmall.Source = this.createImageSource(size.Item.ProductGroup);

            var templateBlock = new TextBlock();
            templateBlock.SetBinding(
                TextBlock.TextProperty,
                new Binding("Value") { Source = new TextLocalizationMlValue(size.Item.ProductGroup.ColumnCaptionMl) });
            // Column 2's header gets a TextBlock bound to the product group's localized caption,
            // so the header follows the localization value.
            this.DataGridArticles.Columns[2].Header = templateBlock;
            this.updateUI();
        }

        /// <summary>
        /// Loads the specified size.
        /// </summary>
        /// <param name="volume">The volume.</param>
        public void Load(StrokeVolumeListItem volume)
        {
            // Nothing loads unless the volume's tag holds an ArticleSizeListItem.
            if (volume.Item.Tag is ArticleSizeListItem)
            {
                var size = volume.Item.Tag as ArticleSizeListItem;
                this.Headline.Text = size.Size;
                this.DataGridArticles.ItemsSource = this.createDataSource(volume, size);
                this.TextBlockDescription.SetBinding(
                                                    HtmlTextBlock.HtmlProperty,
                                                    new Binding("Value") { Source = new TextLocalizationMlValue(size.Item.ProductGroup.DescriptionShortMl) });

                var templateBlock = new TextBlock();
                templateBlock.SetBinding(
                    TextBlock.TextProperty,
                    new Binding("Value") { Source = new TextLocalizationMlValue(size.Item.ProductGroup.ColumnCaptionMl) });
                this.DataGridArticles.Columns[2].Header = templateBlock;
                this.updateUI();
            }
        }

        private IEnumerable createDataSource(ArticleSizeListItem item)
        {
            var tmp = new List<ArticleListItem>();
            Runtime.DAL.Objects.Article.Article[] articles = item.StructureItem.Products;
            if (articles != null)
            {
                foreach (Runtime.DAL.Objects.Article.Article article in articles)
                {
                    // Only articles whose size string equals the selected size are listed.
                    if (article.Size == item.Size)
                    {
                        tmp.Add(new ArticleListItem { Item = article, StructureItem = item.StructureItem, SizeItem = item });

                        if (article.PredecessorType.Length > 0)
                        {
                            this.mHasAnyPredecessorTypes = true;
                        }

                        // Rounding to four decimals keeps tiny values from counting, so 0.00001 kW
                        // rounds to 0 and leaves the flag unset, while 0.5 kW sets it.
                        if (Math.Round(article.NominalMotorPowerKW, 4) != 0)
                        {
                            this.mHasAnyValidKw = true;
                        }
                    }
                }
            }
            // The list comes back sorted by stroke volume, ascending; with no products it is an
            // empty array.
            return tmp.OrderBy(listItem => listItem.StrokeVolume).ToArray();
        }

        private ImageSource createImageSource(ProductGroup productGroup)
        {
            // The small image is looked up in the configured product-group image folder by file
            // name.
            string path = PathHelper.Combine(Host.Current.Settings.ProductGroupImagesPath, productGroup.ImageSmallFilename);
            if (File.Exists(path))
            {
                return ImageHelper.GetBitmapSource(new Bitmap(path));
            }
            return null;            
        }

        private IEnumerable createDataSource(StrokeVolumeListItem item, ArticleSizeListItem size)
        {
            IEnumerable source = createDataSource(size);
            // From the size's full list, this keeps only the rows whose stroke volume equals the
            // selected volume's value.
            var filter = source.Cast<ArticleListItem>().Where(articleListItem => articleListItem.StrokeVolume == item.Item.Value).ToList();
            return filter.OrderBy(listItem => listItem.StrokeVolume).ToArray();
        }
        #endregion

        private void updateUI()
        {
            DataGridArticles.Columns[1].Visibility = mHasAnyValidKw ? Visibility.Visible : Visibility.Collapsed;
            DataGridArticles.Columns[3].Visibility = mHasAnyPredecessorTypes ? Visibility.Visible : Visibility.Collapsed;
            ImageSmall.Visibility = ImageSmall.Source == null ? Visibility.Collapsed : Visibility.Visible;
        }

        private void hyperlinkClick(object sender, RoutedEventArgs e)
        {
            // Only clicks that come from a Hyperlink are forwarded, but the event is marked
            // handled in every case, which stops it from bubbling further.
            if (e.OriginalSource is Hyperlink)
            {
                Hyperlink hyperlink = e.OriginalSource as Hyperlink;
                parent.Load(hyperlink.CommandParameter);
            }
            e.Handled = true;
        }

        private void hyperlinkBackClick(object sender, RoutedEventArgs e)
        {
            // The wait cursor is disposed once the back-navigation event has been raised.
            using (new WaitCursor())
            {
                this.RaiseNavBackEvent();
            }
        }

        private Panels.ContentPanel parent
        {
            get
            {
                // Yields null when the parent user control is not a ContentPanel.
                return this.ParentUserControl as Panels.ContentPanel;
            }
        }
    }
}
