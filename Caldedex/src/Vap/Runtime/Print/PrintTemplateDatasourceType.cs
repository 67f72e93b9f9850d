/*
 * Print template data source kind: Simple (0, the default) or List (1).
 */
namespace Caldedex.Vap.Runtime.Print {

    public enum PrintTemplateDatasourceType : int
    {
        Simple = 0,
        List = 1
    }
}
