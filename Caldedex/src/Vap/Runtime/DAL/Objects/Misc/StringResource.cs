using System;
using System.Data;
using Zeta.EnterpriseLibrary.Data;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;

namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	/// <summary>
	/// Encapsulates a single StringResource in its various languages.
	/// </summary>
	public class StringResource : DboBase, ICloneable, IComparable
	{
		private const int excerptLength = 150;
		
		public StringResource(IVapHost appHost) : base(appHost)
		{
			ValueMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
		}

		/// <summary>
		/// Stores the current object to the DB.
		/// </summary>
		public override void Store()
		{
			using (var updater=AppHost.DataQuerier.CreateUpdater())
			{
				// This table's key column is _ID, not ID.
				updater.Open("SELECT * FROM [StringResources] WHERE _ID = @ID", 
					AppHost.DataQuerier.CreateParameterCollection(
					AppHost.DataQuerier.CreateParameter("@ID", ID)));

				var row=updater.CheckGetOrAddNewRow();
				Store(row);
				updater.Update(ref _id, TableName);
			}
		}

		/// <summary>
		/// Deletes the current StringResource object from the DB and clears it (making it empty).
		/// </summary>
		public override void Delete()
		{
			if (!IsEmpty)
			{
				AppHost.DataQuerier.ExecuteNonQuery("DELETE FROM [StringResources] WHERE [_ID]=@ID",
					AppHost.DataQuerier.CreateParameterCollection(
					AppHost.DataQuerier.CreateParameter("@ID", ID)));
			}
		}

		public override string ToString()
		{
			return Value;
		}

		/// <summary>
		/// Only positive IDs count as stored; an object with ID 0 or less is treated as empty and
		/// Delete skips it.
		/// </summary>
		public bool IsEmpty { get { return ID <= 0; } }

		/// <summary>
		/// Text of the default language.
		/// </summary>
		public string Value
		{
			get { return ValueMl.GetString(AppHost.Settings.DefaultLanguage); }
		}


		/// <summary>
		/// Returns an excerpt (150 characters) from Value, for display and edit.
		/// "..." is added at the end of a shortened value.
		/// </summary>
		public string ValueExcerpt
		{
			get
			{
				string s = Value;
	
				// Values shorter than 150 characters are returned unchanged, line breaks and tabs
				// included; a value of exactly 150 still gets "..." appended.
				if (s == null || s.Length < excerptLength)
					return s;
	
				// Trimming before the cut keeps leading whitespace from using up the 150
				// characters; a 200-character value becomes 150 characters plus "...", 153 in all
				// before whitespace is collapsed.
				s = s.Trim();
				s = s.Substring(0, Math.Min(excerptLength, s.Length)) + "...";
				s = s.Replace("\r", " ");
				s = s.Replace("\n", " ");
				s = s.Replace("\t", " ");
				// Each pass halves a run of spaces, so two passes turn up to four spaces into one.
				s = s.Replace("  ", " ");
				s = s.Replace("  ", " ");

				return s;
			}
		}
        
		/// <summary>
		/// The internal description of the resource (must not be translated in most cases);
		/// used to describe it to redaction staff.
		/// </summary>
		public string InternalDescription;

		public LanguageStringCollection ValueMl;

		/// <summary>
		/// The string ID of the string resource (not to be confused with the DatabaseID - field _ID).
		/// </summary>
		public string ObjectID;
		
		public override void Load(DataRow row)
		{
			base.Load(row);
			if (row == null)
				return;
			// The database key comes from column _ID, while column ID holds the string ObjectID;
			// swapping them would mix the two keys.
			DBHelper.ReadField(out _id, row["_ID"]);
			DBHelper.ReadField(out ObjectID, row["ID"]);
			DBHelper.ReadField(out InternalDescription, row["InternalDescription"]);

			foreach (LanguageString lang in ValueMl)
			{
				string v;
				DBHelper.ReadField(out v, row["Value" + lang.DbFieldSuffix]);
				lang.Text = v;
			}
		}

		protected override void Store(DataRow row)
		{
			base.Store(row);
			if (row == null)
				return;
			
			// ObjectID is written to column ID; the _ID key is left to Update.
			row["ID"] = DBHelper.WriteField(ObjectID);
			row["InternalDescription"] = DBHelper.WriteField(InternalDescription);
			foreach (LanguageString lang in ValueMl)
				row["Value" + lang.DbFieldSuffix] = DBHelper.WriteField(lang.Text);
		}

		private static string TableName { get { return "StringResources"; } }

		#region ICloneable Members

		public object Clone()
		{
			StringResource clone = new StringResource(AppHost);
			clone.CopyFrom(this);
			return clone;
		}
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			StringResource other = (o as StringResource);
			if (other != null)
			{
				_id = other.ID;
				ObjectID = other.ObjectID;
				InternalDescription = other.InternalDescription;
				ValueMl = other.ValueMl.Clone() as LanguageStringCollection;
			}
		}

		#endregion

		#region IComparable Members

		public int CompareTo(object obj)
		{
			StringResource stringResource = obj as StringResource;
			// Resources sort by their string ObjectID, not by the database key.
			return ObjectID.CompareTo(stringResource.ObjectID);
		}

		#endregion
	}
}
