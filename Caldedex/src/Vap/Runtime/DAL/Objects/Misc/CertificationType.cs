/*
 * Represents a row of CertificationTypes: a shortcut, an image filename, an order position and
 * multi-language title, description and display-name collections, all exposed as public fields. A
 * row can be found by ID, by shortcut, or by shortcut plus German title, and each path ends in
 * Load(DataRow). That method fills the scalar fields and, for every language entry, the Title and
 * Description columns. Store writes the same columns back through an updater keyed by ID, and
 * sorting goes by OrderPosition, then by Shortcut.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.DAL.Base;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using System.Data.Common;

namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	public class CertificationType : DboBase, ICloneable, IComparable
	{
		#region public fields
		/// <summary>
		/// Public fields that Load and Store read and write directly, so callers may change them
		/// without any check.
		/// </summary>
		public string ImageFilename;
		public string Shortcut;
		public LanguageStringCollection TitleMl;
		public LanguageStringCollection DescriptionMl;
		public LanguageStringCollection DisplayNameMl;
		public int OrderPosition;
		#endregion


		#region c'tors
		public CertificationType(IVapHost appHost)
			: base(appHost)
		{
			// A new type goes after the table's current highest position; for example, 12 gives
			// 13.
			OrderPosition = appHost.DboManager.GetHighestOrderPosition(TableName) + 1;
			// All three collections are built for the current user language; their entries decide
			// the column suffixes used by Load and Store.
			TitleMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
			DescriptionMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
			DisplayNameMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
		}
		#endregion


		#region Load
		public void Load(int id)
		{
			// The integer ID is formatted straight into the SQL text.
			DataRow row = AppHost.DataQuerier.ExecuteRow(string.Format("SELECT * FROM [{0}] WHERE [ID]={1}", TableName, id));
			Load(row);
		}

		public void Load(string shortcut)
		{
			// A null shortcut is sent as an empty string, so the parameter always has a value.
			DataRow row = AppHost.DataQuerier.ExecuteRow("SELECT * FROM [" + TableName + "] WHERE [Shortcut]=@Shortcut", AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@Shortcut", shortcut ?? string.Empty)));
			Load(row);
		}
		#endregion


		#region LoadByShortcutAndTitleDeIntelli
		/// <summary>
		/// Narrows the rows by shortcut in SQL, then compares Title_de in memory, ordinal and
		/// ignoring case. The first matching row is loaded; with no match, the object keeps its
		/// current state.
		/// </summary>
		public void LoadByShortcutAndTitleDeIntelli(string shortcut, string title)
		{
			DataTable table = AppHost.DataQuerier.ExecuteTable("SELECT * FROM [" + TableName + "] WHERE [Shortcut]=@Shortcut", AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@Shortcut", shortcut ?? string.Empty)));
			foreach (DataRow row in table.Rows)
			{
				string titleDe = Convert.ToString(row["Title_de"]);
				if (string.Equals(title, titleDe, StringComparison.OrdinalIgnoreCase))
				{
					Load(row);
					return;
				}
			}
		}
		#endregion

		#region Delete
		public override void Delete()
		{
			if (!IsEmpty)
			{
				// Runs only when the base class does not report the object as empty.
				AppHost.DataQuerier.ExecuteNonQuery(string.Format("DELETE FROM [{0}] WHERE [ID]={1}", TableName, ID));
			}
		}
		#endregion


		#region Store
		public override void Store()
		{
			using (IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
			{
				// Opens the row with the current ID; the row is filled by Store(row) and then
				// written back with _id passed by reference.
				updater.Open("SELECT * FROM [CertificationTypes] WHERE ID=@ID", AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
				DataRow row = updater.CheckGetOrAddNewRow();
				Store(row);
				updater.Update(ref _id, TableName);
			}
		}
		#endregion


		#region ToString
		public override string ToString()
		{
			// For example, shortcut "AB" and title "Sample" give "AB - Sample".
			return Shortcut + " - " + Title;
		}
		#endregion


		#region public properties
		public string Title
		{
			get
			{
				// Reads the title in the application's default language; Name below returns the
				// same value.
				return TitleMl.GetString(AppHost.Settings.DefaultLanguage);
			}
		}

		public string Description
		{
			get
			{
				return DescriptionMl.GetString(AppHost.Settings.DefaultLanguage);
			}
		}
		#endregion


		#region private methods
		#region Load
		public override void Load(DataRow row)
		{
			// When row is null, the method stops after base.Load and leaves every field as it was.
			base.Load(row);

			if (row == null)
			{
				return;
			}

			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out Shortcut, row["Shortcut"]);
			DBHelper.ReadField(out ImageFilename, row["ImageFilename"]);
			DBHelper.ReadField(out OrderPosition, row["OrderPosition"]);

			foreach (LanguageString stringML in TitleMl)
			{
				string valueString;

				// Each language entry reads "Title" plus its DbFieldSuffix. A column missing for
				// any entry makes the DataRow indexer throw.
				DBHelper.ReadField(out valueString, row["Title" + stringML.DbFieldSuffix]);

				stringML.Text = valueString;
			}

			foreach (LanguageString stringML in DescriptionMl)
			{
				string valueString;

				DBHelper.ReadField(out valueString, row["Description" + stringML.DbFieldSuffix]);

				stringML.Text = valueString;
			}
		}
		#endregion


		#region Store
		protected override void Store(DataRow row)
		{
			base.Store(row);

			if (row == null)
			{
				return;
			}

			row["Shortcut"] = DBHelper.WriteField(Shortcut);
			row["ImageFilename"] = DBHelper.WriteField(ImageFilename);
			row["OrderPosition"] = DBHelper.WriteField(OrderPosition);

			// Writes one Title and one Description column per language entry, mirroring Load.
			foreach (LanguageString stringML in TitleMl)
			{
				row["Title" + stringML.DbFieldSuffix] = DBHelper.WriteField(stringML.Text);
			}

			foreach (LanguageString stringML in DescriptionMl)
			{
				row["Description" + stringML.DbFieldSuffix] = DBHelper.WriteField(stringML.Text);
			}
		}
		#endregion
		#endregion


		#region private properties
		#region TableName
		private static string TableName
		{
			get
			{
				return "CertificationTypes";
			}
		}
		#endregion
		#endregion

		public string Name
		{
			get { return TitleMl.GetString(AppHost.Settings.DefaultLanguage); }
		}

		#region ICloneable Members
		public object Clone()
		{
			// The constructor queries the highest position; CopyFrom then overwrites that value
			// with the source's.
			CertificationType certType = new CertificationType(AppHost);
			certType.CopyFrom(this);
			return certType;
		}
		#endregion


		#region CopyFrom
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			CertificationType certType = o as CertificationType;
			if (certType != null)
			{
				_id = certType.ID;
				Shortcut = certType.Shortcut;
				ImageFilename = certType.ImageFilename;
				// Takes the collections' Clone() results instead of sharing the source's
				// references.
				TitleMl = certType.TitleMl.Clone() as LanguageStringCollection;
				DescriptionMl = certType.DescriptionMl.Clone() as LanguageStringCollection;
				OrderPosition = certType.OrderPosition;
			}
		}
		#endregion


		#region IComparable Members
		/// <summary>
		/// Orders by position; on a tie, for example both at 4, the shortcuts are compared with
		/// string.CompareTo.
		/// </summary>
		public int CompareTo(object obj)
		{
			CertificationType certType = obj as CertificationType;
			if (OrderPosition == certType.OrderPosition)
			{
				return Shortcut.CompareTo(certType.Shortcut);
			}
			else
			{
				return OrderPosition.CompareTo(certType.OrderPosition);
			}
		}
		#endregion

		public void LoadByID(int id)
		{
			// Runs the same query as Load(int).
			DataRow row = AppHost.DataQuerier.ExecuteRow(string.Format("SELECT * FROM [{0}] WHERE [ID]={1}", TableName, id));
			Load(row);
		}
	}
}
