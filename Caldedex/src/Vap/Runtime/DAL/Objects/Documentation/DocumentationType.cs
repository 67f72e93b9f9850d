/*
 * Maps a row of the DocumentationTypes table, which holds a sort position and a name per language.
 * Load and Store copy these values between the object and a DataRow, and the parameterless Store
 * inserts or updates the row through the updater. CompareTo supplies the order DocumentationFile
 * uses when two files differ in type.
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
	public class DocumentationType : DboBase, ICloneable, IComparable
	{
		#region Fields

		public int OrderPosition;
		public LanguageStringCollection NameMl;

		#endregion


		#region Constructor

		public DocumentationType (IVapHost appHost) : base (appHost)
			{
			// Name reads the default language from this collection.
			NameMl = new LanguageStringCollection (appHost.Settings.CurrentUserLanguage, true);
			}

		#endregion


		public void Load (int id)
			{
			// DocumentationFile.DocumentationType calls this with its type ID.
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
			DBHelper.ReadField(out OrderPosition, row["OrderPosition"]);
			foreach (LanguageString languageString in NameMl)
				{
				string text;
				// Each language reads its own column, named Name plus the language suffix.
				DBHelper.ReadField(out text, row["Name" + languageString.DbFieldSuffix]);
				languageString.Text = text;
				}
			}

		protected override void Store (DataRow row)
		{
			base.Store (row);
			
			if (row == null)
				return;

			// ID is left to the updater.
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
				updater.Open ("SELECT * FROM [DocumentationTypes] WHERE ID= @ID", AppHost.DataQuerier.CreateParameterCollection (AppHost.DataQuerier.CreateParameter ("@ID", ID)));
				DataRow row	= updater.CheckGetOrAddNewRow ();
				Store (row);
				// The ref argument receives the key of a newly inserted row.
				updater.Update (ref _id, TableName);
				}
			}

		public override string ToString ()
		{
			return Name;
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
				return "DocumentationTypes";
				}
			}
			
		#endregion
	

		#region ICloneable implementation

		public object Clone()
			{
			DocumentationType mac = new DocumentationType (AppHost);
			mac.CopyFrom (this);
			return mac;
			}

		public override void CopyFrom (object o)
			{
			base.CopyFrom (o);

			DocumentationType source = o as DocumentationType;
			if (source != null)
				{
				_id = source.ID;
				OrderPosition = source.OrderPosition;
				// The name collection is cloned rather than shared.
				NameMl = source.NameMl.Clone () as LanguageStringCollection;
				}
			}

		#endregion

		#region IComparable Members

		public int CompareTo(object obj)
			{
			DocumentationType reference = obj as DocumentationType;

			// Position comes first, then name, and a null name on either side gives 0. For
			// example, positions 1 and 4 put the first type ahead whatever the names.
			if (OrderPosition == reference.OrderPosition)
				return Name == null || reference.Name == null ? 0 : Name.CompareTo (reference.Name);
			else
				return OrderPosition.CompareTo (reference.OrderPosition);
			}

		#endregion
		}
	}
