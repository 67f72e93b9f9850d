/*
 * Applies an Aspose.Words license taken from the project's string resources, skipping the call
 * when that resource is blank; the text is passed to the library as UTF-8 bytes in a memory
 * stream.
 */
using Aspose.Words;
using Caldedex.Vap.Runtime.Properties;
using System.IO;
using System.Text;

namespace Caldedex.Vap.Runtime.BLL.Helper
{
	public static class AsposeLicenseHelper
	{
		public static void SetLicenses()
		{
			string str_AsposeLicense_Words = Properties.Resources.Str_AsposeLicense_Words;
			if (string.IsNullOrWhiteSpace(str_AsposeLicense_Words))
			{
				return;
			}
			using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(str_AsposeLicense_Words)))
			{
				memoryStream.Seek(0L, SeekOrigin.Begin);
				new License().SetLicense(memoryStream);
			}
		}
	}
}
