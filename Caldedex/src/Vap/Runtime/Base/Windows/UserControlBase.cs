namespace Caldedex.Vap.Runtime.Base.Windows
{
	/// <summary>
	/// Base class for controls that need to access inernal code of the application but need to be
	/// part of the runtime to break the circular dependency in the networked control directories
	/// </summary>
	public class UserControlBase : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Empty constructor so the designer and XAML can create derived controls without
		/// arguments.
		/// </summary>
		public UserControlBase()
		{
		}
	}
}
