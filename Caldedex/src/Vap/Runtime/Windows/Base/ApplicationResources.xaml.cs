namespace Caldedex.Vap.Runtime.Base.Windows
{
    /// <summary>
    /// Shared resources merged into the application by ApplicationBase.
    /// </summary>
    public partial class ApplicationResources
    {
        public ApplicationResources()
        {
            InitializeComponent();
        }
    }
}
