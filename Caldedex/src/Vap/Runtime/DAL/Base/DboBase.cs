using System;
using System.Data;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Zeta.EnterpriseLibrary.Data;

namespace Caldedex.Vap.Runtime.DAL.Base
{
    /// <summary>
    /// Base class for all database objects
    /// </summary>
    [Serializable]
    public abstract class DboBase
    {
        // Data
        protected int _id = 0;
        /// <summary>
        /// A fresh Guid per instance, so two unsaved objects never share a UniqueID until Load
        /// overwrites it.
        /// </summary>
        private Guid _uniqueId = Guid.NewGuid();
        /// <summary>
        /// Creation and modification dates start at construction time and are replaced only when
        /// the row has those columns.
        /// </summary>
        private DateTime _dateCreated = System.DateTime.Now;
        private DateTime _dateModified = System.DateTime.Now;


        /// <summary>
        /// Determines if this object contains no data
        /// </summary>
        public bool IsEmpty { get { return _id <= 0; } }
        /// <summary>
        /// ID of the row in the database. Is &lt;= 0 on new records without data
        /// </summary>
        public int ID { get { return _id; } }

        public Guid UniqueID { get { return _uniqueId; } set { _uniqueId = value; } }

        /// <summary>
        /// Date, when this object was created
        /// </summary>
        public DateTime DateCreated { get { return _dateCreated; } }
        /// <summary>
        /// Date, when this object was modified
        /// </summary>
        public DateTime DateModified { get { return _dateModified; } }

        /// <summary>
        /// Set once at construction; concrete types must expose a constructor taking an IVapHost,
        /// because the managers create them through Activator with exactly that argument.
        /// </summary>
        public IVapHost AppHost { get; }

        protected DboBase(IVapHost appHost)
        {
            AppHost = appHost;
        }


        /// <summary>
        /// Import data from row to concrete object. (We only copy data, to separate this objects from database )
        /// </summary>
        public virtual void Load(DataRow row)
        {
            // A null row leaves the object untouched, so it stays empty with an ID of 0.
            if (row != null)
            {
                DataColumnCollection cols = row.Table.Columns;

                // Each column is read only if present, so partial selects keep the defaults for
                // the missing fields.
                if (cols.Contains("ID")) { DBHelper.ReadField(out _id, row["ID"]); }
                if (cols.Contains("UniqueID")) { DBHelper.ReadField(out _uniqueId, row["UniqueID"]); }
                if (cols.Contains("DateCreated")) { DBHelper.ReadField(out _dateCreated, row["DateCreated"]); }
                if (cols.Contains("DateModified")) { DBHelper.ReadField(out _dateModified, row["DateModified"]); }
            }
        }

        public virtual void Store()
        {

        }

        /// <summary>
        /// Stores all data to specified row. (To be extended by child classes)
        /// </summary>
        protected virtual void Store(DataRow row)
        {
            // ID is never written back here; only UniqueID and the two dates are copied to the
            // row, each only if its column exists.
            if (row != null)
            {
                DataColumnCollection cols = row.Table.Columns;
                if (cols.Contains("UniqueID"))
                {
                    row["UniqueID"] = DBHelper.WriteField(_uniqueId);
                }
                if (cols.Contains("DateCreated"))
                {
                    row["DateCreated"] = DBHelper.WriteField(_dateCreated);
                }
                if (cols.Contains("DateModified"))
                {
                    row["DateModified"] = DBHelper.WriteField(_dateModified);
                }
            }
        }

        protected virtual void Store(DataRow row, HandleModifyDateEnum mode)
        {
            
        }

        public virtual void Delete()
        { 
        }

        /// <summary>
        /// Copies data from an other object
        /// </summary>
        public virtual void CopyFrom(object source)
        {
        }


        /// <summary>
        /// Helper function, mainly used internally to deep copy string arrays
        /// </summary>
        protected static object DeepClone(string[] src)
        {
            if (src == null)
            {
                return null;
            }
            // Strings are immutable, so copying the references gives an independent array of the
            // same length and order.
            System.Collections.ArrayList copy = new System.Collections.ArrayList(src.Length);
            foreach (string s in src) { copy.Add(s); }
            return copy.ToArray(typeof(string));
        }
        /// <summary>
        /// Helper function, mainly used internally to deep copy integer arrays
        /// </summary>
        protected static object DeepCloneInts(System.Collections.ArrayList src)
        {
            if (src == null)
            {
                return null;
            }
            System.Collections.ArrayList copy = new System.Collections.ArrayList(src.Count);
            // Every element must be an int; any other boxed type makes the cast in the loop throw.
            foreach (int num in src) { copy.Add(num); }
            return copy;
        }
        /// <summary>
        /// Helper function, mainly used internally to deep copy double arrays
        /// </summary>
        protected static object DeepClone(double[] src)
        {
            if (src == null)
            {
                return null;
            }
            System.Collections.ArrayList copy = new System.Collections.ArrayList(src.Length);
            foreach (double s in src) { copy.Add(s); }
            return copy.ToArray(typeof(double));
        }

        protected static object DeepClone(double?[] src)
        {
            if (src == null)
            {
                return null;
            }
            System.Collections.ArrayList copy = new System.Collections.ArrayList(src.Length);
            // Null entries are kept as nulls, so the copy matches the source position for
            // position.
            foreach (double? s in src) { copy.Add(s); }
            return copy.ToArray(typeof(double?));
        }

        /// <summary>
        /// True for a null reference and for an object whose ID is 0 or negative.
        /// </summary>
        public static bool IsNullOrEmpty(DboBase obj)
        {
            return (obj == null) || (obj.IsEmpty == true);
        }

        public enum HandleModifyDateEnum
        {
            Default = 0,
            NoChange = 1
        }
    }// class


}// ns
