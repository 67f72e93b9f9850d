/*
 * User control that shows the text description of the unit looked up for its UnitType. The text is
 * refreshed both when Type is assigned and when the control loads, and it is left untouched in
 * design mode.
 */
using System.Windows;
using System.Windows.Media;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Runtime.BLL.Helper;
using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Vap.Main.Controls.Content
{
	public partial class UnitLiteral : UserControlBase
	{
		#region Fields

		private UnitType _type;

		#endregion

		#region Con-/Destructors

		public UnitLiteral()
		{
			InitializeComponent();
		}

		#endregion

		#region EventHandler

		private void unitLiteralControlLoaded(object sender, RoutedEventArgs e)
		{
			applyValue();
		}

		#endregion

		#region Properties

		public Brush Foreground
		{
			get { return TextBlockUnit.Foreground; }
			set { TextBlockUnit.Foreground = value; }
		}

		public UnitType Type
		{
			get { return _type; }
			set
			{
				_type = value;
				applyValue();
			}
		}

		/// <summary>
		/// Read-only; returns the text block's current text, so it reflects the most recent
		/// refresh.
		/// </summary>
		public string Value
		{
			get { return TextBlockUnit.Text; }
		}

		#endregion

		private void applyValue()
		{
			if (ApplicationHelper.IsDesignMode)
				return;

			TextBlockUnit.Text = UnitHelper.GetUnitByUnitType(Type).GetEnumDescription();
		}
	}
}
