using System.Collections;

namespace Caldedex.Vap.Main.Code.Interfaces
{
    /// <summary>
    /// The performance table of the article page: rows over tc (or tle), columns over to.
    /// </summary>
    public interface IPerformanceDataControl
    {
        /// <summary>
        /// The rows of the table (subcritical rows for transcritical compressors).
        /// </summary>
        IEnumerable ItemsSource { get; set; }

        /// <summary>
        /// The transcritical rows; ignored by a control that shows one table only.
        /// </summary>
        IEnumerable ItemsSourceExt { get; set; }

        /// <summary>
        /// The to values heading the columns, in the order of the cells in each row.
        /// </summary>
        double[] HeaderItemsSource { get; set; }

        string VerticalAxisTitle { get; set; }

        string HorizontalAxisTitle { get; set; }
    }
}
