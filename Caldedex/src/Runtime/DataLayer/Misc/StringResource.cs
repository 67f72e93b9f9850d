using System;
using System.Data;
using Caldedex.Runtime.Data;
using Caldedex.Vap.Runtime.Base.AppHost;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using System.Linq;

namespace Caldedex.Runtime.DataLayer.Misc
{
	/// <summary>
	/// A multilingual text resource stored in the database.
	/// </summary>
	public class StringResource : DboBase, ICloneable, IComparable
	{
	    /// <summary>
	    /// Holds one text per language; each entry maps to a "Value" column with the language's
	    /// DbFieldSuffix.
	    /// </summary>
	    public LanguageStringCollection ValueMl = new LanguageStringCollection(true);

		private const int excerptLength = 150;

	    /// <summary>
		/// GUID to identify a StringResource across modules instead ID
		/// </summary>
		public string ObjectID;

		/// <summary>
		/// language independend description
		/// </summary>
		public string InternalDescription;
        
        /// <summary>
        /// Stores the string resource in database.
        /// </summary>
        public override void Store()
		{
            using (IAdoNetUpdater updater = Host.Current.DataQuerier.CreateUpdater())
            {
				// If no row has this ID, the updater adds a new one, so Store both inserts and
				// updates.
				updater.Open("SELECT * FROM [StringResources] WHERE _ID = @ID",
					Host.Current.DataQuerier.CreateParameterCollection(
					      Host.Current.DataQuerier.CreateParameter("@ID", ID)
					  )
					);
                DataRow newRow = updater.CheckGetOrAddNewRow();

                Store(newRow);

                // _id is passed by ref so that the key is written back after an insert.
                updater.Update(ref _id, TableName);
			}
		}

        /// <summary>
        /// Removes the string resource from database.
        /// </summary>
		public override void Delete()
		{
			// Unsaved objects (ID 0 or below) are never sent to the database.
			if (!IsEmpty)
			{
                Host.Current.DataQuerier.ExecuteNonQuery(
                    "DELETE FROM [StringResources] WHERE [_ID]=@ID", 
                    Host.Current.DataQuerier.CreateParameterCollection(
                          Host.Current.DataQuerier.CreateParameter("@ID", ID)));
            }
		}

        /// <summary>
        /// Checks whether the string resource has not been stored yet.
        /// </summary>
		public bool IsEmpty
		{
			get
			{
				// if ID is not initialized
				return ID <= 0;
			}
		}

		public override string ToString()
		{
			return Value;
		}

		public string Value
		{
			get
			{
				return ValueMl.GetString();
			}
		}

		public string ValueExcerpt
		{
			get
			{
				var result = Value;
				// Text shorter than 150 characters is returned unchanged, so no whitespace is
				// replaced in it.
				if (result == null || result.Length < excerptLength)
					return result;

				// Trimming happens before the cut, so leading whitespace does not use up the 150
				// characters. The result is at most 153 characters, including "...", before whitespace is
				// collapsed.
				result = result.Trim();
				result = result.Substring(0, Math.Min(excerptLength, result.Length)) + "...";
				result = result.Replace("\r", " ");
				result = result.Replace("\n", " ");
				result = result.Replace("\t", " ");
				// Two passes reduce runs of up to four spaces to one.
				result = result.Replace("  ", " ");
				result = result.Replace("  ", " ");

				return result;
			}
		}

        /// <summary>
        /// Loads the object from a DataRow.
        /// </summary>
        /// <param name="row">The row.</param>
        public override void Load(DataRow row)
		{
			base.Load(row);
			if (row == null)
				return;

			DBHelper.ReadField(out _id, row["_ID"]);
			DBHelper.ReadField(out ObjectID, row["ID"]);
			DBHelper.ReadField(out InternalDescription, row["InternalDescription"]);
			string text;
            foreach (LanguageString lang in ValueMl)
			{
				DBHelper.ReadField(out text, row["Value" + lang.DbFieldSuffix]);
				lang.Text = text;
			}
		}

        /// <summary>
        /// Store the string resource in the specified row.
        /// </summary>
        /// <param name="row">The row.</param>
        protected override void Store(DataRow row)
		{
			base.Store(row);
			if (row == null)
				return;

			row["ID"] = DBHelper.WriteField(ObjectID);
			row["InternalDescription"] = DBHelper.WriteField(InternalDescription);
			foreach (LanguageString lang in ValueMl)
			{
				row["Value" + lang.DbFieldSuffix] = DBHelper.WriteField(lang.Text);
			}
		}

        /// <summary>
        /// Returns the table name used for string resources.
        /// </summary>
		private static string TableName
		{
			get
			{
				return "StringResources";
			}
		}

        public object Clone()
        {
            var result = new StringResource();
            result.CopyFrom(this);
            return result;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            var sr = o as StringResource;
            if (sr != null)
            {
                _id = sr.ID;

                ObjectID = sr.ObjectID;
                InternalDescription = sr.InternalDescription;
                // The language collection is cloned, so edits to the copy do not change the
                // source.
                ValueMl = sr.ValueMl.Clone() as LanguageStringCollection;
            }
        }

        #region "    IComparable Member    "
        public int CompareTo(object obj)
        {
            var temp = obj as StringResource;
            // Sorting is by ObjectID only. A null ObjectID, or an argument that is not a
            // StringResource, throws here.
            return ObjectID.CompareTo(temp.ObjectID);
        }
        #endregion
	}
}
