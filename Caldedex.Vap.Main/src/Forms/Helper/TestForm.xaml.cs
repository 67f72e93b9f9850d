/*
 * Initializes a test form from its XAML; the spin editor's value-change handler performs no
 * action.
 */
using DevExpress.Xpf.Editors;

namespace Caldedex.Vap.Main.Forms.Helper
{
    /// <summary>
    /// Interaction logic for TestForm.xaml
    /// </summary>
    public partial class TestForm
    {
		public TestForm()
		{
			InitializeComponent();
		}

	    private void spinEdit1_EditValueChanged(object sender, EditValueChangedEventArgs e)
	    {
	    }
    }
}
