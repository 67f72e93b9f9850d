/*
 * TextBlock that always renders bold and picks its font size from Type when it is initialized: h1
 * is 16, h2 14, h3 12, and h4 is 11 in normal weight.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Caldedex.Vap.Main.Code.Controls
{
	public class Headline : TextBlock
	{
		[DefaultValue(HeadlineType.h1)]
		public HeadlineType Type { get; set; }

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			FontWeight = FontWeights.Bold;

			// Type is read only here, so setting it after initialization does not restyle the
			// text.
			switch (Type)
			{
				case HeadlineType.h1:
					FontSize = 16;
					break;
				case HeadlineType.h2:
					FontSize = 14;
					break;
				case HeadlineType.h3:
					FontSize = 12;
					break;
				case HeadlineType.h4:
					FontWeight = FontWeights.Normal;
					FontSize = 11;
					break;
			}
		}
	}
}
