/*
 * Persists a documentation language as a row in DocumentationLanguages holding a code, a sort
 * position and one name column per entry of NameMl. Load and Store map each LanguageString to the
 * column "Name" plus its DbFieldSuffix, and Name returns whatever NameMl.GetString() selects.
 * AllLanguages loads every row in OrderPosition-then-Code order, the same order CompareTo uses
 * before it falls back to Name. Store goes through an updater, while Delete issues a direct DELETE
 * by ID.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using Zeta.EnterpriseLibrary.Data;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Caldedex.Runtime.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Caldedex.Vap.Runtime.Base.AppHost;

namespace Caldedex.Runtime.DataLayer.Documentation
{
	public class DocumentationLanguage : DboBase, ICloneable, IComparable
	{
		#region propriétés

		/// <summary>
		/// Its entries decide which Name columns Load and Store touch; CopyFrom replaces the whole
		/// collection.
		/// </summary>
		public LanguageStringCollection NameMl = new LanguageStringCollection(true);

		public string Code;
		public int OrderPosition;
		#endregion

		#region Class methods

		public static DocumentationLanguage[] AllLanguages
		{
			get
			{
				// Rows arrive sorted by OrderPosition, then Code, and the result keeps that order.
				DataTable table = Host.Current.DataQuerier.ExecuteTable(string.Format(
				@"SELECT * FROM [{0}] ORDER BY [OrderPosition], [Code]", TableName));

				// Returns null rather than an empty array both when no table comes back and when
				// no row loads as a non-empty language, so callers must check for null.
				if (table == null)
				{
					return null;
				}

				ArrayList list = new ArrayList(table.Rows.Count);

				foreach (DataRow row in table.Rows)
				{
					DocumentationLanguage doc = new DocumentationLanguage();
					doc.Load(row);

					// Rows that load as empty objects are dropped.
					if (!doc.IsEmpty)
					{
						list.Add(doc);
					}
				}

				if (list.Count == 0)
				{
					return null;
				}

				return (DocumentationLanguage[])list.ToArray(typeof(DocumentationLanguage));
			}
		}
		#endregion

        public void Load(int id)
        {
            DataRow row = Host.Current.DataQuerier.ExecuteRow(string.Format(
                @"SELECT * FROM [{0}] WHERE [ID]={1}", TableName, id));

            this.Load(row);
        }

		#region Fonctionnalités DboBase

		public override void Delete()
		{
			if (!this.IsEmpty)
			{
				// The ID is formatted into the SQL; an empty object deletes nothing.
				Host.Current.DataQuerier.ExecuteNonQuery(string.Format(
					@"DELETE FROM [{0}] WHERE [ID]={1}", TableName, this.ID));
			}
		}

		public override void Store()
		{
			using (IAdoNetUpdater updater = Host.Current.DataQuerier.CreateUpdater())
			{
				// Obtenir le set d'enregistrements
				updater.Open(@"SELECT * FROM [DocumentationLanguages] WHERE ID= @ID", Host.Current.DataQuerier.CreateParameterCollection(
					Host.Current.DataQuerier.CreateParameter(@"@ID", this.ID)));

				// Trouver et le enregistrement et le mettre a jour, sinon pour le nouvel enregistrement
				DataRow row = updater.CheckGetOrAddNewRow();

				// Ecrire les valeurs dans le enregistrement
				this.Store(row);

				// Sauvegarder les changements dans le base de données
				updater.Update(ref this._id, TableName);
			}
		}

		public override string ToString()
		{
			return string.Format(@"({0}) {1}", this.Code, this.Name);
		}
		#endregion

		#region propriétés


		public string Name
		{
			get
			{
				return this.NameMl.GetString();
			}
		}

		private static string TableName
		{
			get
			{
				return @"DocumentationLanguages";
			}
		}
		#endregion

		#region DboBase overrides

		public override void Load(DataRow row)
		{
			base.Load(row);

			if (row == null)
			{
				return;
			}

			DBHelper.ReadField(out this._id, row[@"ID"]);
			DBHelper.ReadField(out this.Code, row[@"Code"]);
			DBHelper.ReadField(out this.OrderPosition, row[@"OrderPosition"]);

			string fieldName;

			// Each name string reads its own column: a suffix S maps to the column "Name" + S.
			foreach (LanguageString text in this.NameMl)
			{
				DBHelper.ReadField(out fieldName, row[@"Name" + text.DbFieldSuffix]);
				text.Text = fieldName;
			}
		}

		protected override void Store(DataRow row)
		{
			base.Store(row);

			if (row == null)
			{
				return;
			}

			row[@"Code"] = DBHelper.WriteField(this.Code);
			row[@"OrderPosition"] = DBHelper.WriteField(this.OrderPosition);

			foreach (LanguageString text in this.NameMl)
			{
				row["Name" + text.DbFieldSuffix] = DBHelper.WriteField(text.Text);
			}
		}
		#endregion

		#region ICloneable Members

		public object Clone()
		{
			DocumentationLanguage fl = new DocumentationLanguage();
			fl.CopyFrom(this);
			return fl;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			DocumentationLanguage src = o as DocumentationLanguage;

			if (src != null)
			{
				this._id = src.ID;
				this.Code = src.Code;
				this.OrderPosition = src.OrderPosition;
				// The copy gets the collection returned by the source's Clone() instead of sharing
				// the same collection object.
				this.NameMl = src.NameMl.Clone() as LanguageStringCollection;
			}
		}
		#endregion

		#region IComparable Members

		/// <summary>
		/// Orders by OrderPosition, then Code, then Name, and returns 0 if the compared Code or
		/// Name is null on either side. For example, positions 1 and 4 give a negative result; with
		/// equal positions, codes 'de' and 'fr' are ordered by string comparison.
		/// </summary>
		public int CompareTo(object obj)
		{
			DocumentationLanguage other = obj as DocumentationLanguage;

			if (this.OrderPosition == other.OrderPosition)
			{
				if (this.Code == other.Code)
				{
					if (this.Name == null || other.Name == null)
					{
						return 0;
					}

					return this.Name.CompareTo(other.Name);
				}

				if (this.Code == null || other.Code == null)
				{
					return 0;
				}

				return this.Code.CompareTo(other.Code);
			}

			return this.OrderPosition.CompareTo(other.OrderPosition);
		}
		#endregion
	}
}
