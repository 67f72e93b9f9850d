/*
 * A data object for one row of the VapMotors table. Load copies a DataRow into the fields, and the
 * protected Store(row) writes them back. The public Store opens the row by ID through an updater,
 * fills it, and lets the updater write the ID back. It then recalculates and stores every article
 * linked to the motor. The short voltages are kept in the database as pipe-joined strings and
 * split into arrays on load. ReplacePlaceholders fills the {Iblock}, {U1}, {U2} and {PW} tokens in
 * technical-data text.
 */
namespace Caldedex.Vap.Runtime.DAL.Objects.Vap
{
	using System;
	using System.Data;
	using System.Diagnostics;

	using Caldedex.Vap.Runtime.BLL.Base.AppHost;
	using Caldedex.Vap.Runtime.BLL.Helper;
	using Caldedex.Vap.Runtime.DAL.Objects.Article;
	using Caldedex.Vap.Runtime.DAL.Objects.TechnicalData;

	using Zeta.EnterpriseLibrary.Common;
	using Zeta.EnterpriseLibrary.Data;

	/// <summary>
	/// Data transfer object of Caldedex.Vap.Runtime.DAL.Objects.Vap.VapMotor
	/// </summary>
	public class VapMotor : Caldedex.Vap.Runtime.DAL.Base.DboBase, ICloneable, IComparable, ITechnicalDataValuePlaceholderAware
	{
		#region Fields

		/// <summary>
		/// ToString returns this value and CompareTo calls CompareTo on it directly, so CompareTo
		/// needs a non-null name on this side.
		/// </summary>
		private string _name;
		private string _voltageLong1;
		private string _voltageLong2;
		/// <summary>
		/// Starts with four slots, but Load replaces the array with the result of Split, so its
		/// length follows the stored text; the _Va, _Vb and _F getters read slots 0 to 2.
		/// </summary>
		public string[] VoltageShort1 = new string[4];
		public string[] VoltageShort2 = new string[4];
		public double MotorPower = 0;
		public double MotorSize = 0;
		public double BlockedRotorCurrentWinding1 = 0;
		public double BlockedRotorCurrentWinding12 = 0;
		public double BlockedRotorCurrentStar = 0;
		public double BlockedRotorCurrentDelta = 0;
		/// <summary>
		/// Maps in order to the columns Current_01 to Current_04; Load and Store loop over this
		/// array's length.
		/// </summary>
		public double[] Currents = new double[4];
		public bool IsPreferred = false;
		public bool IsATEX = false;
		public string PartWinding;
		private bool _isDefault;
		public string ArticleNo;
		public string Notes;
		public bool ShowCalculatedValuesFootnotes = false;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public VapMotor(IVapHost appHost) : base(appHost)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// IDataTransferObject Methods
		/// </summary>
		public override void Delete()
		{
			// The delete is only issued when the base class does not report the object as empty.
			if (!this.IsEmpty)
			{
				AppHost.DataQuerier.ExecuteNonQuery(
					"DELETE FROM [VapMotors] WHERE [ID]=@ID",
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
				// The row is selected by the current ID, and CheckGetOrAddNewRow supplies the row
				// that Store(row) then fills.
				updater.Open(
					"SELECT * FROM [VapMotors] WHERE ID= @ID",
					AppHost.DataQuerier.CreateParameterCollection(
						AppHost.DataQuerier.CreateParameter("@ID", this.ID)));
				DataRow row = updater.CheckGetOrAddNewRow();
				Store(row);
				// _id is passed by ref, so the updater can assign the key. LinkedArticles below
				// queries with the ID as it stands after this call.
				updater.Update(ref this._id, TableName);
			}

			// This runs only after the motor row is written. LinkedArticles queries DboManager on
			// every access, so it is read once into a local. Each article recalculates and then
			// issues its own Store.
			var articles = LinkedArticles;
			if (articles != null)
			{
				foreach (var article in articles)
				{
					// IEC-Motor und PW-Faktor updaten
					article.RecalcMotorPowerFromVapMotor();
					article.Store();
				}
			}
		}

		/// <summary>
		/// Returns the name of the dto as string. Mainly for debug purpose.
		/// </summary>
		/// <returns>The name of the dto.</returns>
		public override string ToString()
		{
			return this._name;
		}

		public string ReplacePlaceholders(string value, Func<string, object> getViewValue)
		{
			string result = value;

			// Iblock can return an empty string, so the token is then removed rather than left in
			// place.
			result = result.Replace("{Iblock}", this.Iblock);
			result = result.Replace("{U1}", this._voltageLong1);
			result = result.Replace("{U2}", this._voltageLong2);
			result = result.Replace("{PW}", this.PartWinding);

			return result;
		}

		/// <summary>
		/// Takes the first pair of blocked-rotor currents in which both values are positive, then a
		/// single value. Zero or negative counts as missing. Example: Winding1=0, Delta=45.2,
		/// Star=15.06 gives "45.2 / 15.1". Delta=0, Star=12 gives "12.0". All zero gives an empty
		/// string.
		/// </summary>
		protected string Iblock
		{
			get
			{
				if (this.BlockedRotorCurrentWinding1 > 0 && this.BlockedRotorCurrentWinding12 > 0)
				{
					// N1 formats with the current culture, so the decimal and group separators
					// follow the thread's culture.
					return string.Format("{0:N1} / {1:N1}", this.BlockedRotorCurrentWinding1, this.BlockedRotorCurrentWinding12);
				}
				else if (this.BlockedRotorCurrentDelta > 0 && this.BlockedRotorCurrentStar > 0)
				{
					return string.Format("{0:N1} / {1:N1}", this.BlockedRotorCurrentDelta, this.BlockedRotorCurrentStar);
				}
				else if (this.BlockedRotorCurrentDelta > 0 && this.BlockedRotorCurrentWinding12 > 0)
				{
					return string.Format("{0:N1} / {1:N1}", this.BlockedRotorCurrentDelta, this.BlockedRotorCurrentWinding12);
				}
				else if (this.BlockedRotorCurrentDelta > 0)
				{
					return string.Format("{0:N1}", this.BlockedRotorCurrentDelta);
				}
				else if (this.BlockedRotorCurrentStar > 0)
				{
					return string.Format("{0:N1}", this.BlockedRotorCurrentStar);
				}
				else
				{
					return string.Empty;
				}
			}
		}

		#endregion

		#region DBO Properties

		private static string TableName => "VapMotors";

		public bool IsDefault
		{
			get { return this._isDefault; }
			set { this._isDefault = value; }
		}

		/// <summary>
		/// Each slot's text goes through ConvertHelper.ToInt32, so the double holds a whole number.
		/// There must be at least three slots, or reading index 2 throws.
		/// </summary>
		public double VoltageShort1_Va => ConvertHelper.ToInt32(this.VoltageShort1[0]);

		public double VoltageShort1_Vb => ConvertHelper.ToInt32(this.VoltageShort1[1]);

		public double VoltageShort1_F => ConvertHelper.ToInt32(this.VoltageShort1[2]);

		public double VoltageShort2_Va => ConvertHelper.ToInt32(this.VoltageShort2[0]);

		public double VoltageShort2_Vb => ConvertHelper.ToInt32(this.VoltageShort2[1]);

		public double VoltageShort2_F => ConvertHelper.ToInt32(this.VoltageShort2[2]);

		public string Name
		{
			get { return this._name; }
			set { this._name = value; }
		}

		/// <summary>
		/// A constant; no field or column affects it.
		/// </summary>
		public bool HasCurrents => true;

		public string VoltageLong1
		{
			get { return this._voltageLong1; }
			set { this._voltageLong1 = value; }
		}

		/// <summary>
		/// Only the displayed text is converted; the stored VoltageLong1 is left unchanged.
		/// </summary>
		public string DisplayVoltageLong1 => ApplicationHelper.ReplaceGreekChars(this.VoltageLong1);

		public string VoltageLong2
		{
			get { return this._voltageLong2; }
			set { this._voltageLong2 = value; }
		}

		public string DisplayVoltageLong2 => ApplicationHelper.ReplaceGreekChars(this.VoltageLong2);

		#endregion

		#region Object Relations

		/// <summary>
		/// A fresh DboManager lookup on each access; nothing is cached.
		/// </summary>
		public Article[] LinkedArticles => this.AppHost.DboManager.GetArticlesByVapMotorID(this.ID);

		#endregion

		#region IDataTransferObject Member Functions

		/// <summary>
		/// base.Load always runs; with a null row only the base state is read.
		/// </summary>
		public override void Load(DataRow row)
		{
			// Read base class
			base.Load(row);

			if (row != null)
			{
				// Read fields of this class
				DBHelper.ReadField(out this._id, row["ID"]);
				DBHelper.ReadField(out this._name, row["Name"]);
				DBHelper.ReadField(out this._voltageLong1, row["Voltage"]);
				DBHelper.ReadField(out this._voltageLong2, row["Voltage2"]);
				DBHelper.ReadField(out this.MotorPower, row["MotorPower"]);
				DBHelper.ReadField(out this.BlockedRotorCurrentWinding1, row["BlockedRotorCurrentWinding1"]);
				DBHelper.ReadField(out this.BlockedRotorCurrentWinding12, row["BlockedRotorCurrentWinding12"]);
				DBHelper.ReadField(out this.BlockedRotorCurrentStar, row["BlockedRotorCurrentStar"]);
				DBHelper.ReadField(out this.BlockedRotorCurrentDelta, row["BlockedRotorCurrentDelta"]);
				DBHelper.ReadField(out this._isDefault, row["IsDefault"]);
				DBHelper.ReadField(out this.IsPreferred, row["IsPreferred"]);
				DBHelper.ReadField(out this.IsATEX, row["IsATEX"]);
				DBHelper.ReadField(out this.MotorSize, row["MotorSize"]);
				DBHelper.ReadField(out this.PartWinding, row["PartWinding"]);
				DBHelper.ReadField(out this.ArticleNo, row["ArticleNo"]);
				DBHelper.ReadField(out this.Notes, row["Notes"]);
				DBHelper.ReadField(out this.ShowCalculatedValuesFootnotes, row["ShowCalculatedValuesFootnotes"]);

				// When the column gives no text, the fallback " | | | " splits into four
				// single-space slots. A stored "230|400|50|" gives ["230","400","50",""]. The
				// parts are not trimmed.
				this.VoltageShort1 = DBHelper.ReadFieldString(row["ShortVoltage1"], " | | | ").Split(new char[] { '|' });
				this.VoltageShort2 = DBHelper.ReadFieldString(row["ShortVoltage2"], " | | | ").Split(new char[] { '|' });
				// The column name comes from the index: i=0 gives "Current_01", i=3 gives
				// "Current_04".
				for (int i = 0; i < this.Currents.Length; ++i)
				{
					double val = 0;
					DBHelper.ReadField(out val, row["Current_" + string.Format("{0:00}", i + 1)]);
					this.Currents[i] = val;
				}
			}
		}

		/// <summary>
		/// This mirrors Load column for column, including the ID. Load reads the same names back,
		/// so a column added here must also be added there.
		/// </summary>
		protected override void Store(DataRow row)
		{
			// Write base class
			base.Store(row);

			if (row != null)
			{
				// Write field of this class
				row["ID"] = DBHelper.WriteField(this.ID);
				row["Name"] = DBHelper.WriteField(this._name);
				row["ArticleNo"] = DBHelper.WriteField(this.ArticleNo);
				row["Voltage"] = DBHelper.WriteField(this._voltageLong1);
				row["Voltage2"] = DBHelper.WriteField(this._voltageLong2);
				row["MotorPower"] = DBHelper.WriteField(this.MotorPower);
				row["BlockedRotorCurrentWinding1"] = DBHelper.WriteField(this.BlockedRotorCurrentWinding1);
				row["BlockedRotorCurrentWinding12"] = DBHelper.WriteField(this.BlockedRotorCurrentWinding12);
				row["BlockedRotorCurrentStar"] = DBHelper.WriteField(this.BlockedRotorCurrentStar);
				row["BlockedRotorCurrentDelta"] = DBHelper.WriteField(this.BlockedRotorCurrentDelta);
				row["IsDefault"] = DBHelper.WriteField(this._isDefault);
				row["IsPreferred"] = DBHelper.WriteField(this.IsPreferred);
				row["IsATEX"] = DBHelper.WriteField(this.IsATEX);
				row["MotorSize"] = DBHelper.WriteField(this.MotorSize);
				row["PartWinding"] = DBHelper.WriteField(this.PartWinding);

				// This is the reverse of the Split in Load. A '|' inside a slot would add a slot
				// on the next load and shift the ones after it.
				row["ShortVoltage1"] = DBHelper.WriteField(string.Join("|", this.VoltageShort1));
				row["ShortVoltage2"] = DBHelper.WriteField(string.Join("|", this.VoltageShort2));
				row["Notes"] = DBHelper.WriteField(this.Notes);
				row["ShowCalculatedValuesFootnotes"] = DBHelper.WriteField(this.ShowCalculatedValuesFootnotes);
				for (int i = 0; i < this.Currents.Length; ++i)
				{
					row["Current_" + string.Format("{0:00}", i + 1)] = DBHelper.WriteField(this.Currents[i]);
				}
			}
		}

		#endregion

		#region ICloneable Member Functions

		/// <summary>
		/// All copying is done in CopyFrom, so the clone shares this instance's AppHost.
		/// </summary>
		public object Clone()
		{
			var result = new VapMotor(AppHost);
			result.CopyFrom(this);
			return result;
		}

		/// <summary>
		/// The argument must be a VapMotor. The Debug.Assert checks this only in debug builds;
		/// otherwise the assignments go straight to rhs.
		/// </summary>
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			var rhs = o as VapMotor;
			Debug.Assert(rhs != null);
			this._id = rhs.ID;
			this._name = rhs._name;
			this.IsDefault = rhs.IsDefault;
			this.IsPreferred = rhs.IsPreferred;
			this.IsATEX = rhs.IsATEX;
			this._voltageLong1 = rhs._voltageLong1;
			this._voltageLong2 = rhs._voltageLong2;
			// Plain reference assignment, so the clone and the source share the same voltage
			// arrays. Currents goes through DeepClone instead.
			this.VoltageShort1 = rhs.VoltageShort1;
			this.VoltageShort2 = rhs.VoltageShort2;
			this.MotorSize = rhs.MotorSize;
			this.MotorPower = rhs.MotorPower;
			this.PartWinding = rhs.PartWinding;
			this.BlockedRotorCurrentWinding1 = rhs.BlockedRotorCurrentWinding1;
			this.BlockedRotorCurrentWinding12 = rhs.BlockedRotorCurrentWinding12;

			this.BlockedRotorCurrentStar = rhs.BlockedRotorCurrentStar;
			this.BlockedRotorCurrentDelta = rhs.BlockedRotorCurrentDelta;
			this.ArticleNo = rhs.ArticleNo;
			this.Notes = rhs.Notes;
			this.ShowCalculatedValuesFootnotes = rhs.ShowCalculatedValuesFootnotes;
			this.Currents = DeepClone(rhs.Currents) as double[];
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// Orders by name using string.CompareTo, which is culture-sensitive.
		/// </summary>
		public int CompareTo(object obj)
		{
			var rhs = obj as VapMotor;
			Debug.Assert(rhs != null);
			return this._name.CompareTo(rhs._name);
		}

		#endregion
	}
}
