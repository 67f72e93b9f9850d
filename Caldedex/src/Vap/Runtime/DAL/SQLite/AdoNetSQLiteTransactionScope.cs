#region Using Directives

using System;
using System.Runtime.InteropServices;

using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;

#endregion

namespace Caldedex.Vap.Runtime.DAL.SQLite
{
    /// <summary>
    /// AdoNetSQLiteTransactionScope is used to automatically close and/or dispose objects that need
    /// to be closed at the end of a using block.
    /// </summary>
    /// <seealso cref="IAdoNetTransactionScope"/>
    [ComVisible(false)]
    public sealed class AdoNetSQLiteTransactionScope : AdoNetBaseTransactionScope<System.Data.SQLite.SQLiteConnection>
    {
        /// <summary>
        /// Initializes a new instance of the AdoNetSQLiteTransactionScope class.
        /// </summary>
        /// <param name="associatedQuerier">AdoNetBaseQuerier instance with which this transaction is associated.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when <paramref name="associatedQuerier"/> is null.
        /// </exception>
        /// <category>Construction</category>
        public AdoNetSQLiteTransactionScope(IAdoNetQuerier associatedQuerier)
            : base(associatedQuerier)
        {
        }
    }
}
