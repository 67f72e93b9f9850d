/*
 * Maps a row of the TextResourceTypes table to a named type for text resources. Apart from what
 * the base class handles, Load and Store(DataRow) move only the TypeName column. The public Store
 * finds or adds the row by ID and passes _id by reference to the update. Delete removes the row by
 * ID and then calls the base Delete.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Zeta.EnterpriseLibrary.Data;

namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	[Serializable]
	public sealed class TextResourceType : DboBase
	{
		// string descripting the type of  text resource
		// e. g. 'Mail', 'Preview text', etc.
		private string _textResourceTypeName = null;

		#region Properties

		public string TextResourceTypeName
		{
			set{ _textResourceTypeName = value; }
			get{ return _textResourceTypeName; }
		}
		#endregion
	
		public TextResourceType(IVapHost appHost) : base(appHost)
		{
		}

		#region DBO Functions

		public override void Load(DataRow row)
		{
			base.Load(row);
			DBHelper.ReadField(out _textResourceTypeName, row["TypeName"]);
		}

		protected override void Store(DataRow row)
		{
			base.Store(row);
			row["TypeName"] = DBHelper.WriteField(_textResourceTypeName);
		}

		/// <summary>
		/// Stores the current object to the DB.
		/// </summary>
		public override void Store()
		{
			using (var updater=AppHost.DataQuerier.CreateUpdater())
			{
				updater.Open("SELECT * FROM [TextResourceTypes] WHERE ID = @ID", 
					AppHost.DataQuerier.CreateParameterCollection(
					AppHost.DataQuerier.CreateParameter("@ID", ID)));
				var row=updater.CheckGetOrAddNewRow();
				Store(row);		
				updater.Update(ref _id, "TextResourceTypes");
			}
		}
	
		/// <summary>
		/// Deletes the current object from the DB.
		/// </summary>
		public override void Delete()
		{
			// There is no empty check here: the query is sent even for an object that was never
			// stored.
			AppHost.DataQuerier.ExecuteNonQuery("DELETE FROM [TextResourceTypes] WHERE ID = @ID ", 
				AppHost.DataQuerier.CreateParameterCollection(
				AppHost.DataQuerier.CreateParameter("@ID", ID)));
			
			base.Delete();
		}

		#endregion
	}
}
