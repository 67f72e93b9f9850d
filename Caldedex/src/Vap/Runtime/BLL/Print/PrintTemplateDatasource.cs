/*
 * Pairs a DataTable with the type that decides whether templates run a plain merge or a region
 * merge with it.
 */
using System.Data;

namespace Caldedex.Vap.Runtime.BLL.Print
{
    public class PrintTemplateDatasource
    {
        public PrintTemplateDatasource(DataTable value, PrintTemplateDatasourceType type)
        {
            Value = value;
            Type = type;
        }

        public DataTable Value { get; set; }
        public PrintTemplateDatasourceType Type { get; set; }
    }
}
