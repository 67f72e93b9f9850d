/*
 * Persists a named formula string in the Formula table, mapping the Name and Value columns through
 * Load and Store(DataRow) and writing through an updater keyed by ID. HasParameters checks whether
 * the formula text contains every given token as a substring.
 */
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Base;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using System.Data.Common;
using System.Data;
using System.Linq;

namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	public class Formula : DboBase
	{
		#region private fields
		private string _name;
		private string _value;
		#endregion


		#region c'tors
		public Formula(IVapHost appHost)
			: base(appHost)
		{

		}
		#endregion

		public override void Delete()
		{
			if (!IsEmpty)
			{
				// The ID is sent as a parameter rather than formatted into the SQL text.
				AppHost.DataQuerier.ExecuteNonQuery("DELETE FROM [Formula] WHERE [ID]=@ID", AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
			}
		}

		public override void Store()
		{
			using (IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
			{
				updater.Open("SELECT * FROM [Formula] WHERE ID=@ID", AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
				DataRow row = updater.CheckGetOrAddNewRow();
				Store(row);
				// _id is passed by reference so the updater can write the stored row's ID back.
				updater.Update(ref _id, TableName);
				
			}
		}

		public override void Load(DataRow row)
		{
			base.Load(row);

			if (row == null)
			{
				return;
			}

			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out _name, row["Name"]);
			DBHelper.ReadField(out _value, row["Value"]);
		}

		protected override void Store(DataRow row)
		{
			base.Store(row);

			// Writes through the properties, which return the fields unchanged.
			row["Name"] = DBHelper.WriteField(Name);
			row["Value"] = DBHelper.WriteField(Value);
		}

		public bool HasParameters(params string[] parameters)
		{
			// A null array gives false, while an empty array gives true, since All holds for an
			// empty sequence.
			if (parameters == null)
			{
				return false;
			}

			// This is a plain substring test. For Value "a*b+c", ("a","c") gives true and
			// ("a","d") gives false; a token "a" would also match inside "ab".
			return parameters.All(parameter => Value.Contains(parameter));
		}

		#region public properties
		public string TableName
        {
			get
			{
				return "Formula";
			}
		}
		
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}
		#endregion


		#region ToString
		public override string ToString()
		{
			return Name;
		}
		#endregion
	}
}
