/*
 * Registers the Aspose.Words license held in the string resources by turning its text into a UTF-8
 * memory stream and passing it to License.SetLicense; a null, empty or blank resource is skipped.
 */
using System.IO;
using System.Text;
using Aspose.Words;
using Caldedex.Vap.Runtime.Properties;

namespace Caldedex.Vap.Runtime.Helper
{
    public static class AsposeLicenseHelper
    {
        public static void SetLicenses()
        {
            string wordsLicense = Resources.Str_AsposeLicense_Words;

            if (!string.IsNullOrEmpty(wordsLicense) && wordsLicense.Trim().Length > 0)
            {
                using (var s = new MemoryStream(Encoding.UTF8.GetBytes(wordsLicense)))
                {
                    // Puts the stream at its start before SetLicense reads it.
                    s.Seek(0, SeekOrigin.Begin);
                    var words = new License();
                    words.SetLicense(s);
                }
            }
        }
    }
}
