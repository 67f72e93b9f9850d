/*
 * Converts a GDI+ bitmap into a WPF BitmapSource by way of a temporary GDI bitmap handle, which is
 * released afterwards even when the conversion throws.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;

namespace Caldedex.Vap.Main.Code.Helper
{
	public static class ImageHelper
	{
		#region Native

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);

		#endregion

		public const int DefaultDpi = 96;

		public static BitmapSource GetBitmapSource(this Bitmap source)
		{
			if (source == null)
				return null;

			IntPtr ip = source.GetHbitmap();
			try
			{
				BitmapSource bs = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap
					(ip, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

				return bs;
			}
			finally
			{
				// GetHbitmap creates a new GDI object that the garbage collector does not free, so
				// without this each call would leak a handle.
				DeleteObject(ip);
			}
		}
	}
}
