#region Using Directives

using System.Data.Common;
using System.Runtime.InteropServices;

using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;

#endregion

namespace Caldedex.Vap.Runtime.DAL.SQLite
{
    /// <summary>
    /// Class AdoNetSQLiteParameterCollection.
    /// </summary>
    [ComVisible(false)]
    public class AdoNetSQLiteParameterCollection : AdoNetBaseParameterCollection<System.Data.SQLite.SQLiteParameter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteParameterCollection"></see> class.
        /// </summary>
        public AdoNetSQLiteParameterCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdoNetSQLiteParameterCollection"></see> class.
        /// </summary>
        public AdoNetSQLiteParameterCollection(params DbParameter[] parameters)
            : base(parameters)
        {
        }
    }
}
