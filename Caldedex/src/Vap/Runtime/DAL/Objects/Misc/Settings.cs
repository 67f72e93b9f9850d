/*
 * Read-only view of a settings row that holds Name and Value strings, filled by Load; Store throws
 * NotSupportedException, so no setting is written back through it.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Base;
using Zeta.EnterpriseLibrary.Data;

namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	public class Settings : DboBase
	{
		public Settings(IVapHost appHost)
			: base(appHost)
		{

		}

		public string Name { get; set; }
		public string Value { get; set; }

		public override void Load(DataRow row)
		{
			base.Load(row);

			if (row == null)
			{
				return;
			}

			this.Name = DBHelper.ReadFieldString(row["Name"]);
			this.Value = DBHelper.ReadFieldString(row["Value"]);
		}

		public override void Store()
		{
			throw new NotSupportedException();
		}
	}
}
