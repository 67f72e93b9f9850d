/*
 * Maps a row of the DocumentationLanguages table, which holds a code, a sort position and a name
 * per language. Load and Store move these values between the object and a DataRow, and the
 * parameterless Store inserts or updates the row through the updater. CompareTo gives the order
 * that DocumentationFileLanguage uses for the entries of one file.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;


namespace Caldedex.Vap.Runtime.DAL.Objects.Documentation
	{
	public class DocumentationLanguage : DboBase, ICloneable, IComparable
	{
		#region Fields

		public string Code;
		public int OrderPosition;
		public LanguageStringCollection NameMl;

		#endregion


		#region Constructor

		public DocumentationLanguage (IVapHost appHost) : base (appHost)
			{
			// Built the same way as in the other documentation objects; Name reads the default
			// language from this collection.
			NameMl = new LanguageStringCollection (appHost.Settings.CurrentUserLanguage, true);
			}

		#endregion


		public void Load (int id)
			{
			// Loads by key in one query and hands the row to Load(DataRow).
			DataRow row = AppHost.DataQuerier.ExecuteRow(string.Format ("SELECT * FROM [{0}] WHERE [ID]={1}", TableName, id));
			Load (row);
            }

		#region DboBase - method implementations

		public override void Load (DataRow row)
		{
			base.Load (row);
			
			if (row == null)
				return;

			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out Code, row["Code"]);
			DBHelper.ReadField(out OrderPosition, row["OrderPosition"]);
			foreach (LanguageString languageString in NameMl)
				{
				string text;
				// Each language reads the column named Name plus its suffix.
				DBHelper.ReadField(out text, row["Name" + languageString.DbFieldSuffix]);
				languageString.Text = text;
				}
			}

		protected override void Store (DataRow row)
		{
			base.Store (row);
			
			if (row == null)
				return;

			// ID is not written here, because the updater handles the key.
			row["Code"]= DBHelper.WriteField(Code);
			row["OrderPosition"]= DBHelper.WriteField(OrderPosition);
			foreach (LanguageString languageString in NameMl)
				row["Name" + languageString.DbFieldSuffix] = DBHelper.WriteField(languageString.Text);
			}

		
		public override void Delete ()
			{
			if (!IsEmpty)
				AppHost.DataQuerier.ExecuteNonQuery (String.Format ("DELETE FROM [{0}] WHERE [ID]={1}", TableName, ID));
			}

		public override void Store ()
		{
			// Fill database values (insert or update):
			using (IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater ())
				{
				updater.Open ("SELECT * FROM [DocumentationLanguages] WHERE ID= @ID", AppHost.DataQuerier.CreateParameterCollection (AppHost.DataQuerier.CreateParameter ("@ID", ID)));
				DataRow row	= updater.CheckGetOrAddNewRow ();
				Store (row);
				// The key of a new row comes back through the ref argument.
				updater.Update (ref _id, TableName);
				}
			}

		public override string ToString ()
		{
			// For example, Code "en" with Name "English" gives "(en) English".
			return "(" + Code + ") " + Name;
			}

		#endregion
		

		#region Properties

		public string Name
			{
			get{
				return NameMl.GetString (AppHost.Settings.DefaultLanguage);
				}
			}

		#endregion
	

		#region Static database information

		private static string TableName
			{
			get{
				return "DocumentationLanguages";
				}
			}
			
		#endregion
	

		#region ICloneable implementation

		public object Clone()
			{
			DocumentationLanguage mac = new DocumentationLanguage (AppHost);
			mac.CopyFrom (this);
			return mac;
			}

		public override void CopyFrom (object o)
			{
			base.CopyFrom (o);

			DocumentationLanguage source = o as DocumentationLanguage;
			if (source != null)
				{
				_id = source.ID;
				Code = source.Code;
				OrderPosition = source.OrderPosition;
				// The name collection is cloned rather than shared.
				NameMl = source.NameMl.Clone () as LanguageStringCollection;
				}
			}

		#endregion

		#region IComparable Members

		public int CompareTo (object obj)
			{
			DocumentationLanguage reference = obj as DocumentationLanguage;

			// Order is OrderPosition, then Code, then Name, and a null code or name on either side
			// makes the pair compare equal. For example, equal positions with codes "de" and "en"
			// put "de" first.
			if (OrderPosition == reference.OrderPosition)
				if (Code == reference.Code)
					return Name == null || reference.Name == null ? 0 : Name.CompareTo (reference.Name);
				else
					return Code == null || reference.Code == null ? 0 : Code.CompareTo (reference.Code);

			else
				return OrderPosition.CompareTo (reference.OrderPosition);
			}

		#endregion
		}
	}
