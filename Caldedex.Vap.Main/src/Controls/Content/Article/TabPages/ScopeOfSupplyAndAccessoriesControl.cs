/*
 * Hosts two grids, one for scope of supply and one for accessories, and exposes each grid's
 * ItemsSource as a property so the owning view can set or replace the rows without reaching into
 * the XAML elements.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Caldedex.Vap.Main.Code.Base;

namespace Caldedex.Vap.Main.Controls.Content.Article.TabPages
{
    public partial class ScopeOfSupplyAndAccessoriesControl : UserControlBase
    {
        #region Ctor

        public ScopeOfSupplyAndAccessoriesControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties

        public IEnumerable ItemsSourceScopeOfSupply
        {
            get { return dataGridScopeOfSupply.ItemsSource; }
            set { dataGridScopeOfSupply.ItemsSource = value; }
        }
        /// <summary>
        /// Assigning here replaces the accessory grid's rows immediately; null empties the grid.
        /// </summary>
        public IEnumerable ItemsSourceAccessory
        {
            get { return dataGridAccessory.ItemsSource; }
            set { dataGridAccessory.ItemsSource = value; }
        }
        public IEnumerable ItemsSourceFootnotes
        {
            get { return null; }
            set { ; }
        }
        #endregion
    }
}
