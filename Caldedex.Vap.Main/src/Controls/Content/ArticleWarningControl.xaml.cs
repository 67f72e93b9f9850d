/*
 * User control wrapping an ItemsControl of warnings: ItemsSource passes straight through to it,
 * and HasItems reports whether it currently shows at least one item.
 */
using System.Collections;
using Caldedex.Vap.Main.Code.Base;

namespace Caldedex.Vap.Main.Controls.Content
{
    public partial class ArticleWarningControl : UserControlBase
    {
        public ArticleWarningControl()
            : base()
        {
            InitializeComponent();
        }

        public IEnumerable ItemsSource
        {
            get { return this.ItemsControlWarnings.ItemsSource; }
            set { this.ItemsControlWarnings.ItemsSource = value; }
        }

        public bool HasItems
        {
            get { return ItemsControlWarnings.Items.Count > 0; }
        }
    }
}
