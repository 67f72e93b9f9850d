/*
 * Kind of a print template data source: Simple or List.
 */
using System.Collections.Generic;

namespace Caldedex.Vap.Runtime.BLL.Print
{
    public enum PrintTemplateDatasourceType
    {
        Simple,
        List
    }
}
