/*
 * Window that, once loaded, fills its HTML text block and its title from the resource strings
 * under the note keys.
 */
namespace Caldedex.Vap.Main.Forms
{
    using System.Windows;
    using Caldedex.Vap.Main.Code.Base;

    public partial class NoteForm : WindowBase{
        public NoteForm() : base()
        {
            InitializeComponent();
        }

        public NoteForm(Window owner) : base(owner)
        {
            InitializeComponent();
        }

        private void noteFormLoaded(object sender, RoutedEventArgs e)
        {
            HtmlTextBlockText.Html = ResMan["Vap.Note.Text"];
            Title = ResMan["Vap.Note.HeaderText"];
        }
    }
}
