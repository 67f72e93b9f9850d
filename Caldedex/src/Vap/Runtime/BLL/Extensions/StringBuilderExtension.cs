using System.Text;

using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Vap.Runtime.BLL.Extensions
{
    public static class StringBuilderExtension
    {
        /// <summary>
        /// Converts <c>builder</c> to a HTML formatted string where newlines are converted to &lt;br /&gt; tags and 
        /// quoteation marks are correctly displayed in HTML.
        /// </summary>
        /// <param name="builder">The string builder to convert into a HTML formatted string with newlines</param>
        public static string ToMultiLineHtmlString(this StringBuilder builder)
        {
            // The builder's current contents are taken as one string and passed on. The builder
            // itself is not changed.
            return HtmlHelper.FormatMultiLine(builder.ToString());
        }
    }
}
