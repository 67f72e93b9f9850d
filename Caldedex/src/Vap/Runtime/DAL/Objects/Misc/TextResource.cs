/*
 * Represents one row of the TextResources table: a title, a type ID and a text for each language.
 * Load reads ID, TypeID and Title, then one Text column per language. The protected Store(DataRow)
 * writes the same columns back, and the public Store finds or adds the row by ID and updates it.
 * ToString turns the default-language text into a short single-line preview shown after the title.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;
using Zeta.EnterpriseLibrary.Data;
using System.Text.RegularExpressions;

namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	/// <summary>
	/// A titled, typed text resource in its various languages.
	/// </summary>
	[Serializable]
	public sealed class TextResource : DboBase
	{
		private string _titleName = null;
		public string TitleName
		{
			set{ _titleName = value; }
			get{ return _titleName; }
		}

		/// <summary>
		/// Because the field is readonly, the collection object is fixed at construction; Load only
		/// changes the texts inside it.
		/// </summary>
		public readonly LanguageStringCollection TextMl;

		public string Text
		{
			get { return TextMl.GetString(AppHost.Settings.DefaultLanguage); }
		}

		private int _resourceTypeID;
		public int ResourceTypeID
		{
			set{ _resourceTypeID = value; }
			get{ return _resourceTypeID; }
		}

		public TextResource(IVapHost appHost) : base(appHost)
		{
			TextMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
		}

		#region DBO Functions

		public override void Load( DataRow row )
		{
			base.Load(row );
			DBHelper.ReadField(out _id, row[ "ID" ] );
			DBHelper.ReadField(out _resourceTypeID, row["TypeID" ] );
			DBHelper.ReadField(out _titleName, row["Title" ] );
			foreach(LanguageString lang in TextMl)
			{
				string v = string.Empty;
				string dbField="Text" + lang.DbFieldSuffix;
				// A missing language column does not throw. The text becomes empty and a warning
				// is logged, so rows from tables lacking some language columns still load.
				if (row.Table.Columns.Contains(dbField))
					DBHelper.ReadField(out v, row[dbField]);
				else
					AppHost.Loggger.LogWarning("TextResource: No '" + dbField + "' column found.");
				lang.Text = v;
			}
		}

		protected override void Store( DataRow row )
		{
			base.Store(row);
			row[ "TypeID" ] = DBHelper.WriteField(_resourceTypeID);
			row[ "Title" ] = DBHelper.WriteField(_titleName);
			foreach(LanguageString lang in TextMl)
				row["Text" + lang.DbFieldSuffix] = DBHelper.WriteField(lang.Text );
		}

		public override void Store()
		{
			using (var updater=AppHost.DataQuerier.CreateUpdater())
			{
				updater.Open("SELECT * FROM TextResources WHERE ID = @ID", 
					AppHost.DataQuerier.CreateParameterCollection(
					AppHost.DataQuerier.CreateParameter("@ID", ID)));
				var row=updater.CheckGetOrAddNewRow();	
				Store(row);		
				updater.Update(ref _id, "TextResources");
			}
		}
		
		public override void Delete()
		{
			AppHost.Loggger.LogInfo(string.Format("Deleting TextResource ID: '{0}', Type: '{1}' Title: '{2}'", ID, _resourceTypeID, _titleName));
			AppHost.DataQuerier.ExecuteNonQuery("DELETE FROM TextResources WHERE ID = @ID", 
				AppHost.DataQuerier.CreateParameterCollection(
				AppHost.DataQuerier.CreateParameter("ID", ID)));
			// The base Delete runs only after the delete query has returned.
			base.Delete();
		}
		#endregion
		
		public override string ToString()
		{
			string s = Text;
			s = RemoveHtmlAndMakeSingleLine(s);

			// return only the title if the text is empty
			if (string.IsNullOrEmpty(s))
				return _titleName;

			// Texts longer than 50 characters are cut to 50 and marked with "...". A 60-character
			// text shows its first 50 characters followed by "...".
			if (s.Length > 50)
			{
				s = s.Substring(0, 50);
				return _titleName + " - (" + s + "...)";
			}

			return _titleName + " - (" + s + ")";
		}

		private static string RemoveHtmlAndMakeSingleLine(string s)
		{
			if (string.IsNullOrEmpty(s))
				return s;

			s = s.Replace('\r', ' ');
			s = s.Replace('\n', ' ');
			s = s.Replace('\t', ' ');

			// The lazy match stops at the first ">", so each tag is removed on its own: "<b>x</b>"
			// becomes "x".
			s = Regex.Replace(s, @"<[^>]*?>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);

			// Each pass roughly halves a run of spaces (n becomes n/2 rounded up). Three passes
			// collapse up to eight spaces into one: 8, then 4, 2, 1.
			s = s.Replace("  ", " ");
			s = s.Replace("  ", " ");
			s = s.Replace("  ", " ");
			return s;
		}
	}
}
