using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using Caldedex.Vap.Runtime.DAL.Objects.StringResources;

namespace Caldedex.Vap.Main.Code.Binding
{
	/// <summary>
	/// Freezable subclass, so as a resource it picks up an inheritance context and its inherited
	/// DataContext flows in like an element's.
	/// </summary>
	public class DataContextExt : Freezable
	{

		public static readonly DependencyProperty DataContextProperty =
			FrameworkElement.DataContextProperty.AddOwner(typeof(DataContextExt));


		/// <summary>
		///		Erstellt eine neue Instanz des <see cref="DataContextExt" />-Objekts.
		/// </summary>
		public DataContextExt()
		{
			// A binding without a path tracks the inherited data context, so this property always
			// mirrors the owner's DataContext.
			BindingOperations.SetBinding(this, DataContextProperty, new System.Windows.Data.Binding());
		}

		/// <summary>
		///		Erstellt eine Instanz des aktuellen <see cref="Freezable" />-Objetks
		/// </summary>
		protected override Freezable CreateInstanceCore()
		{
			// Freezable cloning calls this; the new copy binds itself again through the
			// constructor.
			return new DataContextExt();
		}
	}
}
