/*
 * Ordered list of data sources; templates merge them in list order.
 */
using System.Collections.Generic;

namespace Caldedex.Vap.Runtime.BLL.Print
{
    public class PrintTemplateDatasourceCollection : List<PrintTemplateDatasource>
    {
        public PrintTemplateDatasourceCollection()
        {
        }
    }
}
