/*
 * Persists one language variant of a documentation file as a row in DocumentationFilesLanguages,
 * which links a documentation file ID and a language ID to a file name. Load reads a row into the
 * fields, Store writes them back through an updater, and Delete removes the row before deleting
 * the file on disk. ExportForWeb copies the file into the web documentation folder only when the
 * change tracker reports it as modified. The related file and language objects are fetched through
 * the DboManager on every property read and are not kept in fields.
 */
using System;
using System.Data;
using System.Data.Common;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Caldedex.Vap.Runtime.Base.AppHost;
using Caldedex.Vap.Runtime.BusinessLogic;
using Zeta.EnterpriseLibrary.Logging;
using Caldedex.Vap.Runtime.Helper;

namespace Caldedex.Runtime.DataLayer.Documentation
{
	public class DocumentationFileLanguage : DboBase, ICloneable, IComparable
	{
		#region propriétés

		private int _documentationFileId;
		private int _documentationLanguageId;


		/// <summary>
		/// Name relative to the documentation folder; ExportForWeb prefixes it with the source and
		/// web documentation paths.
		/// </summary>
		public string Filename;
		#endregion

		#region méthodes de classe

		public static string TableName
		{
			get
			{
				return "DocumentationFilesLanguages";
			}
		}
		#endregion

		public void Load(int id)
		{
			// The integer id is formatted into the SQL, and the result goes straight to
			// Load(DataRow), which leaves the fields as they were when the row is null.
			DataRow row = Host.Current.DataQuerier.ExecuteRow(string.Format(
				@"SELECT * FROM [{0}] WHERE [ID]={1}", TableName, id));

			this.Load(row);
		}

		public override void Store()
		{
			// Update receives _id by reference, so it can hand back the key of a row it inserted
			// for an object that had no matching ID.
			using (IAdoNetUpdater updater = Host.Current.DataQuerier.CreateUpdater())
			{
				// Obtenir le set d'enregistrements
				updater.Open(@"SELECT * FROM [DocumentationFilesLanguages] WHERE ID= @ID", Host.Current.DataQuerier.CreateParameterCollection(
					Host.Current.DataQuerier.CreateParameter(@"@ID", this.ID)));

				// Trouver et le enregistrement et le mettre a jour, sinon pour le nouvel enregistrement
				DataRow row = updater.CheckGetOrAddNewRow();

				// Ecrire les valeurs dans le enregistrement
				this.Store(row);

				// Sauvegarder les changements dans le base de données
				updater.Update(ref this._id, TableName);
			}
		}

		public void ExportForWeb()
		{
			// Source
			string filename = Host.Current.Settings.DocumentationFilesPath + this.Filename;

			// Only copy the file when it was modified since the last export
			if (FileHelper.SafeFileExists(filename) && FileChangesManager.Current.IsFileModified(filename))
			{
				// Source and target keep the same file name; the mark is set after the copy, so
				// the next export skips the file until it changes again.
				FileHelper.SafeCopyFile(filename, Host.Current.Settings.WebDocumentationFilesPath + this.Filename, true);
				FileChangesManager.Current.MarkAsUnmodified(filename);
			}
		}

		#region Fonctionnalités DboBase

		public override void Delete()
		{
			// An empty object deletes neither a row nor a file.
			if (!this.IsEmpty)
			{
				Host.Current.DataQuerier.ExecuteNonQuery(@"DELETE FROM [DocumentationFilesLanguages] WHERE [ID]=@ID",
							Host.Current.DataQuerier.CreateParameterCollection(
							Host.Current.DataQuerier.CreateParameter(@"@ID", this.ID)));
				// The row is removed first; DeleteFile may still leave the file in place,
				// depending on settings.
				DeleteFile(this.Filename);
			}
		}

		public override string ToString()
		{
			return this.Filename;
		}
		#endregion

		#region propriétés


		public int DocumentationFileID
		{
			get
			{
				return this._documentationFileId;
			}
			set
			{
				this._documentationFileId = value;
			}
		}

		public int DocumentationLanguageID
		{
			get
			{
				return this._documentationLanguageId;
			}
			set
			{
				this._documentationLanguageId = value;
			}
		}

		public DocumentationFile DocumentationFile
		{
			get
			{
				// The lookup runs on each read, and nothing is cached here.
				return Host.Current.DboManager.GetDocumentationFileByID(this._documentationFileId);
			}
		}

		public DocumentationLanguage DocumentationLanguage
		{
			get
			{
				return Host.Current.DboManager.GetDocumentationLanguageByID(this._documentationLanguageId);
			}
			set
			{
				// Null clears the link by storing 0 as the language ID.
				if (value == null)
				{
					this._documentationLanguageId = 0;
				}
				else
				{
					this._documentationLanguageId = value.ID;
				}
			}
		}
		#endregion

		#region DboBase overrides

		public override void Load(DataRow row)
		{
			base.Load(row);

			// base.Load runs even for a null row; a null row then leaves this object's own fields
			// unchanged.
			if (row == null)
			{
				return;
			}

			DBHelper.ReadField(out this._id, row[@"ID"]);
			DBHelper.ReadField(out this._documentationFileId, row[@"DocumentationFileID"]);
			DBHelper.ReadField(out this._documentationLanguageId, row[@"DocumentationLanguageID"]);
			DBHelper.ReadField(out this.Filename, row[@"Filename"]);
		}

		protected override void Store(DataRow row)
		{
			base.Store(row);

			if (row == null)
			{
				return;
			}

			// ID is not written here; the key is left to the updater in Store().
			row["DocumentationFileID"] = DBHelper.WriteField(this._documentationFileId);
			row["DocumentationLanguageID"] = DBHelper.WriteField(this._documentationLanguageId);
			row["Filename"] = DBHelper.WriteField(this.Filename);
		}
		#endregion

		#region Logic

		private static void DeleteFile(string filename)
		{
			string fname = filename;

			// A name that is empty or not found as given is treated as relative to the
			// documentation files path; for example 'guide.pdf' becomes DocumentationFilesPath +
			// 'guide.pdf'. An existing path is used as is.
			if (string.IsNullOrEmpty(fname) || !FileHelper.SafeFileExists(fname))
			{
				fname = string.Format(@"{0}{1}", Host.Current.Settings.DocumentationFilesPath, filename);
			}
			// The file is deleted only when AllowDeleteImages is true; otherwise it stays on disk
			// even though its row is gone.
			if (Host.Current.Settings.AllowDeleteImages == true)
			{
				FileHelper.SafeDeleteFile(fname);
			}
		}
		#endregion

		#region ICloneable Members

		public object Clone()
		{
			DocumentationFileLanguage l = new DocumentationFileLanguage();
			l.CopyFrom(this);
			return l;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			DocumentationFileLanguage source = o as DocumentationFileLanguage;

			if (source != null)
			{
				// The ID is copied too, so a clone targets the same row when stored.
				this._id = source.ID;
				this._documentationFileId = source._documentationFileId;
				this._documentationLanguageId = source._documentationLanguageId;
				this.Filename = source.Filename;
			}
		}
		#endregion

		#region IComparable Members

		/// <summary>
		/// The same non-empty ID compares equal. Within one documentation file, the same language
		/// falls back to ID order, and different languages use DocumentationLanguage.CompareTo.
		/// Across files, DocumentationFile.CompareTo decides. A missing related object makes the
		/// pair compare as 0. For example, IDs 7 and 9 on the same file and language give
		/// 7.CompareTo(9) = -1.
		/// </summary>
		public int CompareTo(object obj)
		{
			DocumentationFileLanguage other = obj as DocumentationFileLanguage;

			if (this._id == other.ID && !this.IsEmpty)
			{
				return 0;
			}

			// fallback sur les documentations
			if (this._documentationFileId == other._documentationFileId)
			{
				if (this._documentationLanguageId == other._documentationLanguageId)
				{
					return this._id.CompareTo(other.ID);
				}

				DocumentationLanguage myLng = this.DocumentationLanguage;
				DocumentationLanguage otherLng = other.DocumentationLanguage;

				if (myLng == null || otherLng == null)
				{
					return 0;
				}
				else
				{
					return myLng.CompareTo(otherLng);
				}
			}

			DocumentationFile myDoc = this.DocumentationFile;
			DocumentationFile otherDoc = other.DocumentationFile;

			if (myDoc == null || otherDoc == null)
			{
				return 0;
			}
			else
			{
				return myDoc.CompareTo(otherDoc);
			}
		}
		#endregion
	}
}
