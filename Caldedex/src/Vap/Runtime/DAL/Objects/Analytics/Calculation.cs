using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Base;
using System;
using Zeta.EnterpriseLibrary.Common;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using System.Data;

namespace Caldedex.Vap.Runtime.DAL.Objects.Analytics
{
    /// <summary>
    /// Calculation
    /// </summary>
    public class Calculation : DboBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Calculation class.
        /// </summary>
        /// <param name="appHost"></param>
        public Calculation(IVapHost appHost) : base(appHost)
        {
            
        }
        #endregion

        #region IAnalytics-Members
        /// <summary>
        /// Die SessionId der Sitzung
        /// </summary>
        public string SessionId { get; set; }

        /// <summary>
        /// Name der Tabelle in der Datenbank
        /// </summary>
        public static string TableName => "AnalyticsCalculation";

        /// <summary>
        /// Kältemittel
        /// </summary>
        public string RefrigerantAshrae { get; set; }

        /// <summary>
        /// Die Ergebnisse der Berechnung als Json-String
        /// </summary>
        public string CalculationResultsJson { get; set; }

        /// <summary>
        /// Typ des Verdichters
        /// </summary>
        public string Compressor { get; set; }
        #endregion
        #region DboBase Members

        /// <summary>
        /// Speichert den Datensatz in der Datenbank
        /// </summary>
        public override void Store()
        {
            // Analytics is optional. If the table is missing, the record is only logged and
            // dropped, and no exception is raised.
            if (AppHost.DataQuerier.ContainsTable(TableName))
            {
                using (IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
                {
                    // ID is passed as a parameter. If no row matches, a new row is added, so the
                    // first save inserts.
                    updater.Open("SELECT * FROM [" + TableName + "] WHERE ID= @ID",
                        AppHost.DataQuerier.CreateParameterCollection(
                        AppHost.DataQuerier.CreateParameter("@ID", ID)));
                    DataRow row = updater.CheckGetOrAddNewRow();
                    Store(row);
                    // The generated ID is written back into _id, so a later Store on the same
                    // object updates that row instead of adding another.
                    updater.Update(ref _id, TableName);
                }
            }
            else
            {
                AppHost.Loggger.LogInfo("Tabelle " + TableName + " nicht gefunden. Keine Analytics möglich.");
            }
        }

        /// <summary>
        /// Speichert die aktuelle Klasse in einer übergebenen DataRow
        /// </summary>
        /// <param name="row">übergebene Zeile in der die Daten gespeichert werden</param>
        protected override void Store(DataRow row)
        {
            base.Store(row);
            // Only these four columns are written beyond the base fields. The table must contain
            // them.
            if (row != null)
            {
                row["SessionId"] = DBHelper.WriteField(SessionId);
                row["CalculationResultsJson"] = DBHelper.WriteField(CalculationResultsJson);
                row["RefrigerantAshrae"] = DBHelper.WriteField(RefrigerantAshrae);
                row["Compressor"] = DBHelper.WriteField(Compressor);
            }
        }
        #endregion
    }
}
