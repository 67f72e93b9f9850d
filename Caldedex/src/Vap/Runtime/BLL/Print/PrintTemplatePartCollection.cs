/*
 * Ordered list of template parts, processed and appended in list order.
 */
using System.Collections.Generic;

namespace Caldedex.Vap.Runtime.BLL.Print
{
    public class PrintTemplatePartCollection : List<IPrintTemplate>
    {
        public PrintTemplatePartCollection()
        {
        }
    }
}
