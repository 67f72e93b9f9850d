using System.Collections.Generic;
using Caldedex.Vap.Main.Code.Base;
using System.Windows;

namespace Caldedex.Vap.Main.Controls.Content
{
    /// <summary>
    /// Interaction logic for FootnotesControl.xaml
    /// </summary>
    public partial class FootnotesControl : UserControlBase
    {
        #region "Construction and Destruction"

        /// <summary>
        /// Constructor
        /// </summary>
        public FootnotesControl()
            : base()
        {
            this.InitializeComponent();
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// Gets/Sets the content of the dataGridFootnotes
        /// </summary>
        public System.Collections.IEnumerable ItemSource
        {
            get
            {
                return this.dataGridFootnotes.ItemsSource;
            }
            set
            {
                this.dataGridFootnotes.ItemsSource = value;
                // Each new source re-evaluates visibility, so the grid stays collapsed while it
                // has no items.
                updateUi();
            }
        }

        /// <summary>
        /// Returns true if there are items in the ItemsSource
        /// </summary>
        public bool HasItems { get { return (this.dataGridFootnotes.Items.Count > 0); } }
        #endregion

        #region "Methods"

        /// <summary>
        /// Clears the Footnotes
        /// </summary>
        public void Clear()
        {
            // A null source leaves Items empty, so HasItems is false and the grid collapses.
            this.ItemSource = null;
            updateUi();
        }
        #endregion

        #region "private methods"

        private void updateUi()
        {
            dataGridFootnotes.Visibility = (HasItems ? Visibility.Visible : Visibility.Collapsed);
        }
        #endregion

    }
}
