/*
 * Represents a refrigerant row from the VapRefrigerants table: an ASHRAE designation plus ten name
 * slots stored in the columns Name01 to Name10. Load and Store map these columns, the public Store
 * opens the row by ID and writes it back, and Delete removes the row by ID. The type-check
 * properties test the designation as an upper-cased substring, and DisplayName prefers the first
 * name. Equality and hashing use the ID, while sorting uses the designation and the first names.
 */
using System;
using System.Data;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Caldedex.Vap.Runtime.Base.AppHost;
using Caldedex.Vap.Runtime.Base.DataLayer;

namespace Caldedex.Vap.Runtime.DataLayer.Vap {
    #region VapRefrigerant 

	[Serializable]
	public class VapRefrigerant : DboBase, ICloneable, IComparable
	{

		#region Delete

		/// <summary>
		/// Löscht das Element
		/// </summary>
		public override void Delete() {
			// Only a non-empty object issues the DELETE, so an unsaved refrigerant causes no
			// database call.
			if (!this.IsEmpty) {
				Host.Current.DataQuerier.ExecuteNonQuery (
					"DELETE FROM [VapRefrigerants] WHERE [ID]=@ID",
					Host.Current.DataQuerier.CreateParameterCollection (
					       Host.Current.DataQuerier.CreateParameter ("@ID",this.ID)));
			}
		}
		#endregion

		#region Store

		/// <summary>
		/// Speichert das Element in der Datenbank 
		/// </summary>
		public override void Store () {
			// Selects the row with this ID, fills the row that CheckGetOrAddNewRow returns, and
			// lets Update write the stored ID back into _id by reference.
			using(IAdoNetUpdater upd = Host.Current.DataQuerier.CreateUpdater()) {
				upd.Open("SELECT * FROM [VapRefrigerants] WHERE ID= @ID",
						 Host.Current.DataQuerier.CreateParameterCollection(
						 Host.Current.DataQuerier.CreateParameter("@ID",this.ID)));

				DataRow row = upd.CheckGetOrAddNewRow();
				Store(row);
				upd.Update(ref _id,TableName);
			}
		}
		#endregion
		#region ToString
		public override string ToString() {
			return _ashrae;
		}
		#endregion

		#region Typ-Checks

		/// <summary>
		/// Upper-cases the designation and looks for the text anywhere in it, so "r134a" and
		/// "R134A" both match.
		/// </summary>
		public bool IsR134a {
			get {
				return ( (_ashrae.ToUpper().IndexOf("R134A") >= 0));
			}
		}

		public bool IsR404a {
			get {
				return ( (_ashrae.ToUpper().IndexOf("R404A") >= 0));
			}
		}

		public bool IsR410a {
			get {
				return ( (_ashrae.ToUpper().IndexOf("R410A") >= 0));
			}
		}

		/// <summary>
		/// Matched without a letter suffix, so any designation that contains R507 counts.
		/// </summary>
		public bool IsR507 {
			get {
				return ( (_ashrae.ToUpper().IndexOf("R507") >= 0));
			}
		}

		public bool IsR407g {
			get {
				return ( (_ashrae.ToUpper().IndexOf("R407G") >= 0));
			}
		}

		/// <summary>
		/// Any designation containing "R22" anywhere counts, whatever characters follow it.
		/// </summary>
		public bool IsR22 {
			get {
				return ( (_ashrae.ToUpper().IndexOf("R22") >= 0));
			}

		}
		#endregion

		#region Load
		
		/// <summary>
		/// Lädt das Element aus einer DataRow
		/// </summary>
		public override void Load(DataRow row) {
			base.Load (row);
			if (row == null)
				return;
			DBHelper.ReadField(out _id,row["ID"]);
			DBHelper.ReadField(out _ashrae,row["Ashrae"]);
			// Columns are numbered from 1 with two digits: index 0 reads Name01 and index 9 reads
			// Name10. The loop follows Names.Length, so a replaced array of another length reads a
			// different set of columns.
			for (int i = 0; i < Names.Length;i++) {
				string value;
				DBHelper.ReadField(out value,row["Name"+string.Format("{0:00}",i+1)]);
				Names[i] = value;
			}
		}
		#endregion

		#region Store
		/// <summary>
		/// Speichert das Element in eine DataRow
		/// </summary>
		protected override void Store (DataRow row) {
			base.Store (row);
			if (row == null) return;
			// No ID column is written here; the updater handles it.
			row["Ashrae"] = DBHelper.WriteField(_ashrae);
			for (int i = 0; i < Names.Length;i++) {
				row["Name"+string.Format("{0:00}",i+1)] = DBHelper.WriteField(Names[i]);
			}
		}
		#endregion
		#region TableName
		/// <summary>
		/// Gibt den zu verwendenden Tabellennamen in der Datenbank an
		/// </summary>
		private static string TableName		{
			get {
				return "VapRefrigerants";
			}
		}
		#endregion

		#region Private Fields
		private string _ashrae;
		/// <summary>
		/// Ten slots, matching the columns Name01 to Name10.
		/// </summary>
		private string[] _names = new string[10];

		#endregion
		#region Public Properties

		public string Ashrae {
			get {
				return _ashrae;
			}
			set {
				_ashrae = value;
			}
		}

		public string[] Names {
			get {
				return _names;
			}
			set {
				_names = value;
			}
		}

	
		#endregion

		#region DisplayName
		public string DisplayName
		{
			get {
				// Falls back to the ASHRAE designation when the first name is null or empty.
				if(string.IsNullOrEmpty(Names[0])) return Ashrae;
				else return Names[0];
			}
		}	
		#endregion


		#region Equals
		/// <summary>
		/// Equality and the hash use only the ID, so two objects loaded from the same row are equal
		/// even if their names were edited differently.
		/// </summary>
		public override bool Equals(object obj) {
			if(obj is VapRefrigerant) {
				VapRefrigerant other = obj as VapRefrigerant;
				return  other.ID.Equals(this.ID);
			}
			return false;
		}
		#endregion

		#region GetHashCode

		public override int GetHashCode() {
			return this.ID.GetHashCode();
		}


		#endregion

		#region ICloneable Members

		public object Clone() {
			VapRefrigerant vr = new VapRefrigerant();
			vr.CopyFrom(this);
			return vr;
		}

		/// <summary>
		/// Copies the ID and designation, and copies the names array through DeepClone.
		/// </summary>
		public override void CopyFrom(object o) {
			base.CopyFrom(o);
			VapRefrigerant other = o as VapRefrigerant;
            if (other != null)
            {
                _id = other.ID;
                _ashrae = other._ashrae;
                _names = DeepClone(other._names) as string[];
            }
        }


		#endregion

		#region IComparable Members

		/// <summary>
		/// Compares the designation first, then names 0 to 3 in order, so Name05 and the later
		/// names never affect sorting. Example: with equal designations and first names "A" and
		/// "B", the result is negative.
		/// </summary>
		public int CompareTo(object obj) {
			VapRefrigerant other = obj as VapRefrigerant;
			if (_ashrae != other._ashrae) return _ashrae.CompareTo(other._ashrae);
			if (_names[0] != other._names[0]) return _names[0].CompareTo(other._names[0]);
			if (_names[1] != other._names[1]) return _names[1].CompareTo(other._names[1]);
			if (_names[2] != other._names[2]) return _names[2].CompareTo(other._names[2]);
			return _names[3].CompareTo(other._names[3]);
		}

		#endregion
	}
	#endregion


}
