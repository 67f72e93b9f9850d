using System;
using System.Data;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using System.Collections.Generic;
using System.Linq;

namespace Caldedex.Vap.Runtime.DAL.Base
{
    
    
    /// <summary>
    /// Base class for DatabaseObject Managers
    /// </summary>
    /// <remarks>
    /// This class provides functionality to:
    /// - create an array of a specific object type from a database table
    /// - load an object from a row in a database table
    /// </remarks>
    public class DboManagerBase
    {

        protected IVapHost _appHost;

        protected IVapHost AppHost => _appHost;

        public DboManagerBase(IVapHost appHost)
        {
            _appHost = appHost;
        }

        /// <summary>
        /// Load a whole table into a list of Dbo type
        /// </summary>
        public T[] LoadArrayFromTable<T>(DataTable table) where T : DboBase
        {
            // Callers get null rather than an empty array when there are no rows.
            if (table == null || table.Rows.Count <= 0) { return null; }

            List<T> data = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                // Requires a public constructor on T that takes the host; otherwise Activator
                // throws at runtime.
                T item = (T)Activator.CreateInstance(typeof(T), _appHost);
                item.Load(row);
                data.Add(item);
            }

            if (data.Count <= 0) { return null; }
            return data.ToArray();
        }


        /// <summary>
        /// Load a row from a table into a Dbo object
        /// </summary>
        public T LoadObjectFromRow<T>(DataRow row) where T : DboBase
        {
            // A null row yields null instead of an empty object.
            if (row == null) { return null; }

            T obj = (T)Activator.CreateInstance(typeof(T), _appHost);
            obj.Load(row);

            return obj;
        }

        public T[] LoadSimpleArrayFromTable<T>(DataTable table)
        {
            if (table == null || table.Rows.Count <= 0) { return null; }
            // Only the first column is used, and each value is cast directly to T, so a DBNull or
            // a mismatched type throws.
            var data = table.Rows.Cast<DataRow>().Select(row => (T)row[0]).ToList();

            if (data.Count <= 0) { return null; }
            return data.ToArray();
        }

        public enum VisibleType
        {
            All = 0,
            Internet = 1,
            Vap = 2,
            Print = 3
        }

    }// class


}// ns
