/*
 * A data object for a refrigerant row: an ASHRAE designation, a temperature-glide flag and ten
 * name slots stored as Name01 to Name10. Load, Store(row) and the public Store follow the shared
 * updater pattern. The Is… properties test the designation by case-insensitive substring.
 * RawNumber and RawVariation take the designation apart with regular expressions, and DisplayName
 * prefers the first name. Equality and hashing use the ID only, while ordering uses the
 * designation and the first four names.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;

using Caldedex.Vap.Runtime.BLL.Base.AppHost;

using Zeta.EnterpriseLibrary.Data;

namespace Caldedex.Vap.Runtime.DAL.Objects.Vap
{
	[Serializable]
	public class VapRefrigerant : Base.DboBase, ICloneable, IComparable
	{
		/// <summary>
		/// Exact-case designation constants. The Is… properties below do not use them; they match
		/// upper-cased substrings instead.
		/// </summary>
		public struct WellKnownAshrae
		{
			public const string R1234yf = "R1234yf";
			public const string R1234ze = "R1234ze";
			public const string R448A = "R448A";
			public const string R449A = "R449A";
			public const string R410A = "R410A";
			public const string R290 = "R290";
			public const string R600a = "R600a";
			public const string R1270 = "R1270";
			public const string R744 = "R744";
			public const string R407C = "R407C";
			public const string R717 = "R717";
			public const string R404A = "R404A";
			public const string R22 = "R22";
			public const string R134a = "R134a";

			public const string R513A = "R513A";
			public const string R450A = "R450A";
			public const string R515B = "R515B";
		}

		#region Fields

		private string _ashrae;
		/// <summary>
		/// Index 0 feeds DisplayName and is the first name key in CompareTo; the slots are
		/// persisted as Name01 to Name10.
		/// </summary>
		private string[] _names = new string[10];
		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public VapRefrigerant(IVapHost appHost) : base(appHost)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// IDataTransferObject Methods
		/// </summary>
		public override void Delete()
		{
			if (!this.IsEmpty)
			{
				AppHost.DataQuerier.ExecuteNonQuery(
					"DELETE FROM [VapRefrigerants] WHERE [ID]=@ID",
					AppHost.DataQuerier.CreateParameterCollection(
						AppHost.DataQuerier.CreateParameter("@ID", this.ID)));
			}
		}

		/// <summary>
		/// IDataTransferObject Methods
		/// </summary>
		public override void Store()
		{
			// Updating a database row
			using (var updater = AppHost.DataQuerier.CreateUpdater())
			{
				updater.Open(
					"SELECT * FROM [VapRefrigerants] WHERE ID= @ID",
					AppHost.DataQuerier.CreateParameterCollection(
						AppHost.DataQuerier.CreateParameter("@ID", this.ID)));
				DataRow row = updater.CheckGetOrAddNewRow();
				Store(row);
				updater.Update(ref this._id, TableName);
			}
		}

		/// <summary>
		/// Returns the name of the dto as string. Mainly for debug purpose.
		/// </summary>
		/// <returns>The name of the dto.</returns>
		public override string ToString()
		{
			return this._ashrae;
		}

		#endregion

		#region Value Properties

		public bool IsR134a
		{
			get
			{
				// "r134a" matches as well, since the designation is upper-cased first. A null
				// designation throws here.
				return this._ashrae.ToUpper().IndexOf("R134A") >= 0;
			}
		}

		public bool IsR404a
		{
			get
			{
				return this._ashrae.ToUpper().IndexOf("R404A") >= 0;
			}
		}

		public bool IsR410a
		{
			get
			{
				return this._ashrae.ToUpper().IndexOf("R410A") >= 0;
			}
		}

		public bool IsR507
		{
			get
			{
				return this._ashrae.ToUpper().IndexOf("R507") >= 0;
			}
		}

		public bool IsR407g
		{
			get
			{
				return this._ashrae.ToUpper().IndexOf("R407G") >= 0;
			}
		}

		public bool IsR22
		{
			get
			{
				// A substring test, so any designation that contains "R22", such as "R227EA", also
				// reports true.
				return this._ashrae.ToUpper().IndexOf("R22") >= 0;
			}
		}

		#endregion

		#region IDataTransferObject Member Functions

		public override void Load(DataRow row)
		{
			// Read base class
			base.Load(row);

			if (row == null)
			{
				return;
			}

			// Read fields of this class
			DBHelper.ReadField(out this._id, row["ID"]);
			DBHelper.ReadField(out this._ashrae, row["Ashrae"]);
			{
				// Read with ReadFieldBoolean, not with the out-parameter ReadField used for the
				// other columns.
				this.Temperaturgleit = DBHelper.ReadFieldBoolean(row["Temperaturgleit"]);
			}
			// i=0 reads "Name01", i=9 reads "Name10".
			for (int i = 0; i < this._names.Length; ++i)
			{
				string val;
				DBHelper.ReadField(out val, row["Name" + string.Format("{0:00}", i + 1)]);
				this._names[i] = val;
			}
		}

		protected override void Store(DataRow row)
		{
			// Write base class
			base.Store(row);

			if (row == null)
			{
				return;
			}

			// Write field of this class
			row["Ashrae"] = DBHelper.WriteField(this._ashrae);
			{
				row["Temperaturgleit"] = DBHelper.WriteField(this.Temperaturgleit);
			}
			for (int i = 0; i < this._names.Length; ++i)
			{
				row["Name" + string.Format("{0:00}", i + 1)] = DBHelper.WriteField(this._names[i]);
			}
		}

		#endregion

		#region DBO Properties

		private static string TableName => "VapRefrigerants";

		public string Ashrae
		{
			get { return this._ashrae; }
			set { this._ashrae = value; }
		}

		public bool Temperaturgleit { get; set; }

		#endregion

		#region DBO Properties

		public string[] Names
		{
			get { return this._names; }
			set { this._names = value; }
		}

		#endregion

		#region Value Properties

		/// <summary>
		/// Takes the first run of digits: "R1234yf" gives 1234, "R600a" gives 600. A designation
		/// with no digits yields an empty string, which Convert.ToInt32 rejects.
		/// </summary>
		public int RawNumber => Convert.ToInt32(Regex.Match(Ashrae, @"\d+").Groups[0].Value);

		/// <summary>
		/// Takes the letters at the end: "R1234yf" gives "yf", "R404A" gives "A", and "R744" gives
		/// an empty string.
		/// </summary>
		public string RawVariation => Regex.Match(Ashrae, "[a-zA-Z]+$").Groups[0].Value;

		public string DisplayName
		{
			get
			{
				// A null or empty first name falls back to the ASHRAE designation.
				if (string.IsNullOrEmpty(Names[0]))
				{
					return Ashrae;
				}
				return Names[0];
			}
		}

		#endregion

		#region ICloneable Member Functions

		/// <summary>
		/// Only the ID is compared, so two unsaved objects with the same ID count as equal whatever
		/// their designations are. GetHashCode uses the same key.
		/// </summary>
		public override bool Equals(object obj)
		{
			var vr = obj as VapRefrigerant;
			if (vr != null)
			{
				return vr.ID.Equals(this.ID);
			}
			return false;
		}

		public override int GetHashCode()
		{
			return ID.GetHashCode();
		}

		public object Clone()
		{
			var result = new VapRefrigerant(AppHost);
			result.CopyFrom(this);
			return result;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			var rhs = o as VapRefrigerant;
			// An argument that is not a VapRefrigerant gets only the base copy; this class's
			// fields stay as they were.
			if (rhs != null)
			{
				this._id = rhs.ID;
				this._ashrae = rhs._ashrae;
				this.Temperaturgleit = rhs.Temperaturgleit;
				// The names go through DeepClone, while the designation string is assigned
				// directly.
				this._names = DeepClone(rhs._names) as string[];
			}
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// Designations are compared with ordinal ==, then Names[0] to Names[3] in turn; Names[4]
		/// to Names[9] never affect the order. Example: both "R290", equal first names, second
		/// names "A" and "B" give a negative result. A null name on this side at the deciding slot
		/// throws.
		/// </summary>
		public int CompareTo(object obj)
		{
			var rhs = obj as VapRefrigerant;
			if (this._ashrae == rhs._ashrae)
			{
				if (this._names[0] == rhs._names[0])
				{
					if (this._names[1] == rhs._names[1])
					{
						if (this._names[2] == rhs._names[2])
						{
							return this._names[3].CompareTo(rhs._names[3]);
						}
						return this._names[2].CompareTo(rhs._names[2]);
					}
					return this._names[1].CompareTo(rhs._names[1]);
				}
				return this._names[0].CompareTo(rhs._names[0]);
			}
			return this._ashrae.CompareTo(rhs._ashrae);
		}

		#endregion
	}
}
