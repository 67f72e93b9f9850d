/*
 * Maps rows of the DocumentationTypes table to objects and back, following the DboBase pattern.
 * AllTypes and Load(int) read rows through the host's DataQuerier and pass each one to
 * Load(DataRow). Store() opens an updater on the row matching the current ID, fills it through
 * Store(DataRow) and writes it back. The name is multilingual, with one column per language: the
 * prefix "Name" plus each LanguageString's DbFieldSuffix. Because of that, Load and Store must
 * walk the same NameMl collection. Instances sort by OrderPosition and then by Name.
 */
using System;
using System.Collections;
using System.Data;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Caldedex.Vap.Runtime.Base;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Caldedex.Vap.Runtime.Data;
using Caldedex.Runtime.Data;

namespace Caldedex.Runtime.DataLayer.Documentation
{
	public class DocumentationType : DboBase, ICloneable, IComparable
	{
		#region Properties
		#region Static

		/// <summary>
		/// Runs a fresh query on every access, with the database ordering rows by Name. Rows that
		/// load as empty are dropped. Null comes back both when the query gives no table and when
		/// no non-empty type remains, so callers must test for null rather than an empty array.
		/// </summary>
		public static DocumentationType[] AllTypes
		{
			get
			{
				System.Data.DataTable dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable(string.Format(@"SELECT * FROM [{0}] ORDER BY [Name]", TableName));
				if (dataTable == null)
					return null;

				ArrayList types = new ArrayList(dataTable.Rows.Count);
				foreach (System.Data.DataRow row in dataTable.Rows)
				{
					DocumentationType type = new DocumentationType();
					type.Load(row);
					if (!type.IsEmpty)
						types.Add(type);
				}

				if (types.Count == 0)
					return null;
				else
					return (DocumentationType[])types.ToArray(typeof(DocumentationType));
			}
		}
		#endregion
		/// <summary>
		/// The integer id is formatted straight into the SQL text. The resulting row, possibly
		/// null, goes to Load(DataRow), which stops after the base call on null.
		/// </summary>
		public void Load(int id)
		{
			DataRow row = AppHost.Host.Current.DataQuerier.ExecuteRow(string.Format(@"SELECT * FROM [{0}] WHERE [ID]={1}",TableName,id));
			this.Load(row);
		}
		#endregion
		
		#region Overloads
		#region Public methods
		/// <summary>
		/// Only a non-empty instance issues the DELETE, so calling this on a never-loaded object
		/// does nothing; the in-memory fields stay as they are.
		/// </summary>
		public override void Delete()
		{
			if (!this.IsEmpty)
			{
				AppHost.Host.Current.DataQuerier.ExecuteNonQuery(string.Format(@"DELETE FROM [{0}] WHERE [ID]={1}", TableName, this.ID));
			}
		}
		/// <summary>
		/// CheckGetOrAddNewRow yields the existing row for ID or a new one. Store(DataRow) fills
		/// it, then Update writes it and receives _id by reference.
		/// </summary>
		public override void Store()
		{
			using (IAdoNetUpdater updater = AppHost.Host.Current.DataQuerier.CreateUpdater())
			{
				updater.Open(
					"SELECT * FROM [DocumentationTypes] WHERE ID= @ID",
					AppHost.Host.Current.DataQuerier.CreateParameterCollection(
					AppHost.Host.Current.DataQuerier.CreateParameter("@ID", ID))
					);
				DataRow row = updater.CheckGetOrAddNewRow();
				this.Store(row);
				updater.Update(ref _id, TableName);
			}
		}
		#endregion

		#region Property helper methods
		public override string ToString()
		{
			return this.Name;
		}

		public string Name
		{
			get
			{
				return this.NameMl.GetString();
			}
		}
		#endregion
		#endregion

		#region Public Property Ml Fields
		/// <summary>
		/// Load and Store iterate its entries, so the languages it holds decide which Name columns
		/// are read and written.
		/// </summary>
		public LanguageStringCollection NameMl = new LanguageStringCollection(true);
		#endregion
		#region Public Property Fields
		public int OrderPosition;
		#endregion
		#region Overloads
		/// <summary>
		/// The base load runs first, then a null row returns early. ID and OrderPosition are read
		/// before the per-language names; for example, a suffix "_X" reads column "Name_X".
		/// </summary>
		public override void Load(DataRow row)
		{
			base.Load(row);

			if (row == null)
				return;

			DBHelper.ReadField(out this._id, row["ID"]);
			DBHelper.ReadField(out this.OrderPosition,row["OrderPosition"]);
			string field;
			foreach (LanguageString ls in this.NameMl)
			{
				DBHelper.ReadField(out field,row["Name" + ls.DbFieldSuffix]);
				ls.Text = field;
			}
		}

		// This virtual method is triggered from DboBase
		protected override void Store(DataRow row)
		{
			base.Store(row);

			if (row == null)
				return;

			row["OrderPosition"] = DBHelper.WriteField(this.OrderPosition);
			foreach (LanguageString ls in this.NameMl)
				row["Name" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
		}
		#endregion

		#region ICloneable Member

		public object Clone()
		{
			DocumentationType rc = new DocumentationType();
			rc.CopyFrom(this);
			return rc;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			// DB values are stored in empty manner if NULL
			// Fields that come with LINQ from DB as NULL will be empty also ...
			DocumentationType pos = o as DocumentationType;
			if (pos != null)
			{
				this._id = pos._id;
				this.OrderPosition = pos.OrderPosition;
				this.NameMl = pos.NameMl.Clone() as LanguageStringCollection;
			}
		}
		#endregion

		#region IComparable Member

		/// <summary>
		/// Orders by OrderPosition ascending, so positions 2 and 5 give a negative result whatever
		/// the names. On equal positions, names are compared with string CompareTo, and a null name
		/// on either side makes the two equal.
		/// </summary>
		public int CompareTo(object obj)
		{
			DocumentationType dt = obj as DocumentationType;
			if (this.OrderPosition == dt.OrderPosition)
			{
				if (this.Name == null || dt.Name == null)
					return 0;

				return this.Name.CompareTo(dt.Name);
			}
			else
				return this.OrderPosition.CompareTo(dt.OrderPosition);
		}
		#endregion

		#region TableName constants
		/// <summary>The DocumentationTypes table's name</summary>
		private static string TableName
		{
			get { return "DocumentationTypes"; }
		}
		#endregion
	}
}
