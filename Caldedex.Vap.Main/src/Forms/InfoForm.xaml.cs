/*
 * Shows a window with localized help text: each constructor looks up the given resource ID,
 * formats the text as multi-line HTML for InformationText, and the second one also sets the
 * window's owner.
 */
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Controls.Content;
using System.Windows.Controls;
using Zeta.EnterpriseLibrary.Tools;
using System.Windows;

namespace Caldedex.Vap.Main.Forms
{
    /// <summary>
    /// Interaction logic for InfoForm.xaml
    /// </summary>
    public partial class InfoForm : WindowBase
    {

        #region Construction and Destruction

        public InfoForm(string informationTextID)
            : base()
        {
            this.InitializeComponent();

            InformationText.Html = HtmlHelper.FormatMultiLine(ResMan[informationTextID]);
        }

        public InfoForm(Window owner, string informationTextId)
            : base(owner)
        {
            this.InitializeComponent();

            InformationText.Html = HtmlHelper.FormatMultiLine(ResMan[informationTextId]);
        }

        #endregion Construction and Destruction

        #region Eventhandler

        private void infoFormLoaded(object sender, RoutedEventArgs e)
        {
            // Both constructors share this title, which is read from the resources once the window
            // has loaded.
            this.Title = ResMan["Vap.Info.HeaderText"];
        }

        #endregion Eventhandler

    }
}
