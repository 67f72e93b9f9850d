/*
 * Maps a row of the DocumentationFilesLanguages table, which ties one documentation file to one
 * documentation language and a file name, and handles that file on disk. Delete removes the row
 * and then the file. ExportForWeb copies a changed file into the web folder. CompareTo orders
 * entries by file, then language, then ID, loading the related objects through the manager.
 */
using System;
using System.Data;

using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Managers;
using Caldedex.Vap.Runtime.BLL.Helper;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;


namespace Caldedex.Vap.Runtime.DAL.Objects.Documentation
	{
	public class DocumentationFileLanguage : DboBase, ICloneable, IComparable
	{
		#region Fields

		private int _documentationFileId;
		private int _documentationLanguageId;
		/// <summary>
		/// Stored exactly as given; ExportForWeb appends it to the configured folders, while
		/// DeleteFile also accepts it as a full path.
		/// </summary>
		public string Filename;

		#endregion


		#region Constructor

		public DocumentationFileLanguage (IVapHost appHost) : base (appHost)
			{
			}


		public void Load (int id)
			{
			// If the lookup gives null, Load(row) returns after the base call and the fields keep
			// their current values.
			DataRow row = AppHost.DataQuerier.ExecuteRow(string.Format ("SELECT * FROM [{0}] WHERE [ID]={1}", TableName, id));
			Load (row);
            }
		#endregion

		#region DboBase - method implementations

		public override void Store ()
		{
			// Fill database values (insert or update):
			using (IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater ())
				{
				updater.Open ("SELECT * FROM [DocumentationFilesLanguages] WHERE ID= @ID", AppHost.DataQuerier.CreateParameterCollection (AppHost.DataQuerier.CreateParameter ("@ID", ID)));
				DataRow row	= updater.CheckGetOrAddNewRow ();
				Store (row);
				// The ref argument lets the updater put the key of a new row into _id.
				updater.Update (ref _id, TableName);
				}
			}

		#endregion

		#region Own methods

		public void ExportForWeb()
			{
			var changesManager = new FileChangesManager(this.AppHost);
			// The path is built by plain string concatenation, so the configured folder must end
			// with a path separator.
			string targetPath = AppHost.Settings.DocumentationFilesPath + Filename; 
			// The copy runs only when the source file exists and the change tracker reports it as
			// modified.
			if (FileHelper.SafeFileExists(targetPath) && changesManager.IsFileModified(targetPath))
				{
				// The last argument lets the copy overwrite an older file in the web folder.
				FileHelper.SafeCopyFile(targetPath, AppHost.Settings.WebDocumentationFilesPath + Filename, true);
				// Marking the file unmodified afterwards makes the next export skip it until it
				// changes again.
				changesManager.MarkAsUnmodified(targetPath);
				}
			}

		#endregion


		#region DboBase method overrides

		public override void Delete ()
			{
			if (!IsEmpty)
				{
				AppHost.DataQuerier.ExecuteNonQuery ("DELETE FROM [DocumentationFilesLanguages] WHERE [ID]=@ID", 
					AppHost.DataQuerier.CreateParameterCollection (AppHost.DataQuerier.CreateParameter ("@ID", ID)));
				// The file is handled only after the row is removed, and an unsaved entry touches
				// neither.
				DeleteFile (Filename);
				}
			}
	
		public override string ToString ()
		{
			return Filename;
			}

		#endregion
		

		#region Static database information

		public static string TableName
			{
			get{
				return "DocumentationFilesLanguages";
				}
			}
			
		#endregion
	

		#region Properties

		public int DocumentationFileID
			{
			get{
				return _documentationFileId;
				}
			set{
				_documentationFileId = value;
				}
			}

		public int DocumentationLanguageID
			{
			get{
				return _documentationLanguageId;
				}
			set{
				_documentationLanguageId = value;
				}
			}

		public DocumentationFile DocumentationFile
			{
			get{
				// Looked up through the manager on every read.
				return AppHost.DboManager.GetDocumentationFileByID (_documentationFileId);
				}
			}

		public DocumentationLanguage DocumentationLanguage
			{
			get{
				return AppHost.DboManager.GetDocumentationLanguageByID (_documentationLanguageId);
				}
			set
				{
				// A null value clears the link by storing ID 0.
				if (value == null)
					_documentationLanguageId = 0;
				else
					_documentationLanguageId = value.ID;
				}
			}

		#endregion
	

		#region DboBase - protected method implementations

		public override void Load (DataRow row)
		{
			base.Load (row);
			
			if (row == null)
				return;

			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out _documentationFileId, row["DocumentationFileID"]);
			DBHelper.ReadField(out _documentationLanguageId, row["DocumentationLanguageID"]);
			DBHelper.ReadField(out Filename, row["Filename"]);
			}

		protected override void Store (DataRow row)
		{
			base.Store (row);
			
			if (row == null)
				return;

			row["DocumentationFileID"] = DBHelper.WriteField(_documentationFileId);
			row["DocumentationLanguageID"] = DBHelper.WriteField(_documentationLanguageId);
			row["Filename"] = DBHelper.WriteField(Filename);
			}
	
	
		#endregion

		#region Private and protected methods

		private void DeleteFile (string filename)
			{
			// Check, whether the target path is actually the complete path for the file:
			string targetPath = filename;
			// A Filename that exists as a path is used unchanged; an empty or non-existing one is
			// treated as relative to the documentation folder.
			if (String.IsNullOrEmpty(targetPath) || !FileHelper.SafeFileExists(targetPath))
				// If not, add the documentation files path in front of it:
				targetPath = AppHost.Settings.DocumentationFilesPath + filename;

			// The file is deleted from disk only when the AllowDeleteImages setting is on, even
			// though the database row is already gone at this point.
			if (AppHost.Settings.AllowDeleteImages)
				FileHelper.SafeDeleteFile (targetPath);
			}

		#endregion




		#region ICloneable implementation

		public object Clone()
			{
			DocumentationFileLanguage doLang = new DocumentationFileLanguage (AppHost);
			doLang.CopyFrom (this);
			return doLang;
			}

		public override void CopyFrom (object o)
			{
			base.CopyFrom (o);

			DocumentationFileLanguage source = o as DocumentationFileLanguage;
			if (source != null)
				{
				_id = source.ID;
				_documentationFileId = source._documentationFileId;
				_documentationLanguageId = source._documentationLanguageId;
				Filename = source.Filename;
				}
			}

		#endregion
		
		#region IComparable Members

		public int CompareTo(object obj)
			{
			DocumentationFileLanguage reference = obj as DocumentationFileLanguage;

			// The same non-empty ID counts as equal before any other check.
			if (this._id == reference.ID && !IsEmpty)
				// If both are the same items:
				return 0;
			else
				if (_documentationFileId == reference._documentationFileId)
					if (_documentationLanguageId == reference._documentationLanguageId)
						return _id.CompareTo (reference.ID);
					else
						{
						DocumentationLanguage thisLanguage = this.DocumentationLanguage;
						DocumentationLanguage refLanguage = reference.DocumentationLanguage;
				
						return thisLanguage == null || refLanguage == null ? 0 : thisLanguage.CompareTo (refLanguage);
						}
				else
					{
					DocumentationFile thisProductGroup = this.DocumentationFile;
					DocumentationFile refProductGroup = reference.DocumentationFile;
					
					// Entries of different files are ordered by DocumentationFile.CompareTo, so by
					// type, position, name and number, or count as equal when either file is
					// missing.
					return thisProductGroup == null || refProductGroup == null ? 0 : thisProductGroup.CompareTo (refProductGroup);
					}
			}

		#endregion
		}
	}
