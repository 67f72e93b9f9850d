/*
 * Persists a record holding a single type name in the TextResourceTypes table, following the
 * DboBase pattern. Load(DataRow) and Store(DataRow) map the TypeName column. Store() opens an
 * updater on the row matching ID and writes it back, and Delete() removes that row by
 * parameterized ID before calling the base Delete. The three static properties fetch fixed
 * instances from the host's DboManager by object ID.
 */
using System;
using System.Data;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Caldedex.Vap.Runtime.Base;
using Caldedex.Vap.Runtime.Base.DataLayer;
namespace Caldedex.Runtime.DataLayer.Misc
{
	[Serializable]
	public sealed class TextResourceType : DboBase
	{
		#region Public string constants
		#endregion
		#region Assignment
		#endregion
		#region Logic
		public TextResourceType()
		{
		}
		#endregion
		#region Overloads
		/// <summary>
		/// Beyond what base.Load handles, only the TypeName column is read here.
		/// </summary>
		public override void Load(DataRow row)
		{
			base.Load(row);
			DBHelper.ReadField(out this._textResourceTypeName,row["TypeName"]);
		}
		// This virtual method is triggered from DboBase
		protected override void Store(DataRow row)
		{
			base.Store(row);
			row["TypeName"] = DBHelper.WriteField(this._textResourceTypeName);
		}
		/// <summary>
		/// CheckGetOrAddNewRow gives the row for ID or a new one. Store(DataRow) fills TypeName,
		/// and Update writes it, taking _id by reference.
		/// </summary>
		public override void Store()
		{
			using (IAdoNetUpdater updater = AppHost.Host.Current.DataQuerier.CreateUpdater())
			{
				updater.Open(
					"SELECT * FROM [TextResourceTypes] WHERE ID = @ID",
					AppHost.Host.Current.DataQuerier.CreateParameterCollection(
					AppHost.Host.Current.DataQuerier.CreateParameter("@ID", ID))
					);
				DataRow row = updater.CheckGetOrAddNewRow();
				this.Store(row);
				updater.Update(ref _id, "TextResourceTypes");
			}
		}
		/// <summary>
		/// The delete runs without an IsEmpty check. The row is removed before base.Delete runs.
		/// </summary>
		public override void Delete()
		{
			AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
				"DELETE FROM [TextResourceTypes] WHERE ID = @ID ",
				AppHost.Host.Current.DataQuerier.CreateParameterCollection(
				AppHost.Host.Current.DataQuerier.CreateParameter("@ID",ID))
				);
			base.Delete ();
		}

		#endregion
		#region Private fields
		private string _textResourceTypeName;
		#endregion
		#region Public properties
		public string         TextResourceTypeName
		{
			set { this._textResourceTypeName = value; }
			get { return this._textResourceTypeName; }
		}
		#region Static defaults
		/// <summary>
		/// Each access repeats the DboManager lookup with a fixed object ID and returns its result
		/// unchanged, null included; nothing is cached here.
		/// </summary>
		public static TextResourceType AusschreibungsText
		{
			get { return AppHost.Host.Current.DboManager.GetTextResourceTypeByObjectID("ausschreibungstext"); }
		}
		public static TextResourceType HinweistextLeistungsdaten
		{
			get { return AppHost.Host.Current.DboManager.GetTextResourceTypeByObjectID("hinweistextleistungsdaten"); }
		}
		public static TextResourceType HinweistextEinsatzgrenzen
		{
			get { return AppHost.Host.Current.DboManager.GetTextResourceTypeByObjectID("hinweistexteinsatzgrenzen"); }
		}
		#endregion
		#endregion
	}
}
