/*
 * Holds panels, and AddDistinct adds one only when no stored panel's runtime type exactly equals
 * the type argument T.
 */
using System.Windows;
using System.Windows.Controls;
using Caldedex.Vap.Main.Code.Base;
using System.Collections.Generic;


namespace Caldedex.Vap.Main.Code.Data
{
	public class PanelCollection : List<PanelBase>
	{
		public void AddDistinct<T>(T panel) where T : PanelBase
		{
			PanelBase existing = this.Find(control => control.GetType() == typeof(T));
			if (existing == null)
			{
				this.Add(panel);
			}
		}
	}
}
