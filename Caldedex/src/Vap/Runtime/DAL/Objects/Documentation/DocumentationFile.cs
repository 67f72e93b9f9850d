/*
 * Maps one row of the DocumentationFiles table to an object that holds a document number, type,
 * publish date, active flag, sort position and a name per language. It also keeps pending link
 * changes to articles, product groups and language files in six lists until the next save. Store
 * writes the main row first and then calls SaveLinkedItems, which applies queued additions, then
 * removals, and clears the lists. LinkedArticles and LinkedProductGroups merge stored links with
 * the pending lists, so callers see the state a save would produce. CompareTo orders files by
 * type, then position, then name, then document number.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;

using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.DAL.Objects.ProductGroup;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;


namespace Caldedex.Vap.Runtime.DAL.Objects.Documentation
	{
	public class DocumentationFile : DboBase, ICloneable, IComparable
	{
		#region Fields

		/// <summary>
		/// Sort key that CompareTo uses after the documentation type; it is loaded from and stored
		/// to the OrderPosition column.
		/// </summary>
		private int _orderPosition;
		private string _documentNumber;
		private int _documentationTypeID;
		private LanguageStringCollection _nameMl;
		/// <summary>
		/// DateTime.MinValue stands for an unset date, and FormattedPublishDate returns null for
		/// it.
		/// </summary>
		private DateTime _publishDate;
		/// <summary>
		/// New objects start active; Load overwrites this from the IsActive column.
		/// </summary>
		private bool _isActive = true;
		
		// Caching references:
		private DocumentationType _documentationType;

		// For saving linked items:
		private ArrayList ToAddLinkedLanguages;
		/// <summary>
		/// The article and product group lists hold int IDs, whereas the language lists hold
		/// DocumentationFileLanguage objects; each list is null until an entry is queued, and
		/// SaveLinkedItems sets them all back to null.
		/// </summary>
		private ArrayList ToAddLinkedProductGroups;
		private ArrayList ToAddLinkedArticles;
		private ArrayList ToRemoveLinkedLanguages;
		private ArrayList ToRemoveLinkedProductGroups;
		private ArrayList ToRemoveLinkedArticles;

		#endregion


		#region Constructor

		public DocumentationFile (IVapHost appHost) : base (appHost)
			{
			// The collection is built from the current user's language setting, while Name reads
			// the text for the default language setting.
			_nameMl = new LanguageStringCollection (appHost.Settings.CurrentUserLanguage, true);
			}

		#endregion


		#region DboBase - method implementations

		public override void Store ()
		{
			// Fill database values (insert or update):
			using (IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater ())
				{
				// The updater selects this object's row by ID, and CheckGetOrAddNewRow hands back
				// that row or a new one, so one path serves both insert and update.
				updater.Open ("SELECT * FROM [DocumentationFiles] WHERE ID= @ID", AppHost.DataQuerier.CreateParameterCollection (AppHost.DataQuerier.CreateParameter ("@ID", ID)));
				DataRow row	= updater.CheckGetOrAddNewRow ();
				Store (row);
				// Passing _id by reference lets the updater write the key of a newly inserted row
				// back into this object, and SaveLinkedItems relies on that key for its link rows.
				updater.Update (ref _id, TableName);
				}

			// This runs only after the main row is written, so the link rows can carry this file's
			// ID.
			SaveLinkedItems ();
			}

		public override void Delete ()
		{
			// An unsaved item has no row, so nothing is deleted for it.
			if (!IsEmpty)
				AppHost.DataQuerier.ExecuteNonQuery ("DELETE FROM [DocumentationFiles] WHERE [ID]=@ID", AppHost.DataQuerier.CreateParameterCollection (AppHost.DataQuerier.CreateParameter ("@ID", ID)));
			}

		public override string ToString ()
		{
			return _documentNumber;
			}

		#endregion



		#region Properties

		public string Name
		{
			get{
				// Returns the text for the application's default language; CompareTo and
				// EffectiveDisplayName both go through this.
				return _nameMl.GetString (AppHost.Settings.DefaultLanguage);
				}
			}

		/// <summary>
		/// Used in the custom comparer to sort the array list.
		/// </summary>
		public int OrderPosition
		{
			get{
				return _orderPosition;
				}
			set{
				_orderPosition = value;
				}
			}

		public string EffectiveDisplayName
		{
			get{
				return Name;
				}
			}

		public string FormattedPublishDate
		{
			get{
				// Callers get null for an unset date; otherwise they get the full month name and
				// four-digit year in the current culture.
				if (_publishDate == DateTime.MinValue)
					return null;
				else
					return _publishDate.ToString ("MMMM yyyy");
				}
			}

		public Article.Article[] LinkedArticles
		{
			get
				{
				ArrayList resList = new ArrayList ();
				// The stored procedure returns the links saved in the database, and a null table
				// is treated like a table with no rows.
				DataTable table = AppHost.DataQuerier.ExecuteTable (String.Format("EXECUTE [GetDocumentationFileArticles] @DocumentationFileID={0}", ID));
				if (table != null)
					foreach (DataRow row in table.Rows)
						{
						Article.Article item = new Article.Article(AppHost);
						item.Load (row);
						// Rows that load as empty items are dropped.
						if (!item.IsEmpty)
							{
							bool doAdd = true;
							// A stored article is hidden when it is queued for removal, since Store
							// writes removals after additions.
							if (ToRemoveLinkedArticles != null)
								if (ToRemoveLinkedArticles.IndexOf (item.ID) >= 0)
									doAdd = false;
							if (doAdd)
								resList.Add (item);
							}
						}
				// Pending additions are appended after the stored links. For example, stored 2 and
				// 5, add list 5 and 7, and remove list 2: 5 comes from the table (2 is hidden), 5
				// is skipped as already present, and 7 is fetched by ID, giving 5 then 7.
				if (ToAddLinkedArticles != null)
					foreach (int linkedArticleID in ToAddLinkedArticles)
						{
						bool isAlreadyInLinkedList = false;
						foreach (Article.Article linkedArticles in resList)
							if (linkedArticles.ID == linkedArticleID)
								if (ToRemoveLinkedArticles == null || ToRemoveLinkedArticles.IndexOf (linkedArticleID) < 0)
									{
									isAlreadyInLinkedList = true;
									break;
									}
						// An ID queued for both adding and removing is left out, which matches
						// what a save would store.
						if (!isAlreadyInLinkedList && (ToRemoveLinkedArticles == null || ToRemoveLinkedArticles.IndexOf (linkedArticleID) < 0))
							{
							Article.Article linkedArticles = AppHost.DboManager.GetArticleByID (linkedArticleID);
							// IDs the manager cannot resolve are skipped.
							if (linkedArticles != null)
								resList.Add (linkedArticles);
							}
						}
				// Callers get null, not an empty array, when nothing is linked or pending.
				return resList.Count > 0 ? ((Article.Article[])resList.ToArray(typeof(Article.Article))) : null;
				}
			}

		/// <summary>
		/// Built the same way as LinkedArticles, from the GetDocumentationFileProductGroups
		/// procedure and the two product group lists.
		/// </summary>
		public ProductGroup.ProductGroup[] LinkedProductGroups
			{
			get
				{
				ArrayList resList = new ArrayList ();
				DataTable table = AppHost.DataQuerier.ExecuteTable (String.Format("EXECUTE [GetDocumentationFileProductGroups] @DocumentationFileID={0}", ID));
				if (table != null)
					foreach (DataRow row in table.Rows)
						{
						ProductGroup.ProductGroup item = new ProductGroup.ProductGroup(AppHost);
						item.Load (row);
						if (!item.IsEmpty)
							{
							bool doAdd = true;
							if (ToRemoveLinkedProductGroups != null)
								if (ToRemoveLinkedProductGroups.IndexOf (item.ID) >= 0)
									doAdd = false;
							if (doAdd)
								resList.Add (item);
							}
						}
				if (ToAddLinkedProductGroups != null)
					foreach (int linkedProductGroupID in ToAddLinkedProductGroups)
						{
						bool isAlreadyInLinkedList = false;
						foreach (ProductGroup.ProductGroup linkedProductGroup in resList)
							if (linkedProductGroup.ID == linkedProductGroupID)
								if (ToRemoveLinkedProductGroups == null || ToRemoveLinkedProductGroups.IndexOf (linkedProductGroupID) < 0)
									{
									isAlreadyInLinkedList = true;
									break;
									}
						if (!isAlreadyInLinkedList && (ToRemoveLinkedProductGroups == null || ToRemoveLinkedProductGroups.IndexOf (linkedProductGroupID) < 0))
							{
							ProductGroup.ProductGroup linkedProductGroup = AppHost.DboManager.GetProductGroupByID (linkedProductGroupID);
							if (linkedProductGroup != null)
								resList.Add (linkedProductGroup);
							}
						}
				// Null when no product group is linked or pending.
				return resList.Count > 0 ? (ProductGroup.ProductGroup[])resList.ToArray(typeof(ProductGroup.ProductGroup)) : null;
				}
			}

		public DocumentationFileLanguage[] LinkedLanguages
			{
			get{
				// The manager does the merge of stored and pending language files from both lists
				// and this file's ID.
				return AppHost.DboManager.GetLinkedLanguages(ToAddLinkedLanguages, ToRemoveLinkedLanguages, ID);
				}
			}

		public DocumentationType DocumentationType
			{
			get
				{
				// A new DocumentationType is loaded on every call, so repeated use, as in
				// CompareTo, queries the database each time; a type ID with no row yields null.
				DocumentationType documentationType = new DocumentationType(AppHost);
				documentationType.Load(DocumentationTypeID);
				return documentationType.IsEmpty ? null : documentationType;
				}
			}

		#endregion



		#region Public methods

		public override void Load (DataRow row)
		{
			// The base call runs before the null check, so a null row still reaches DboBase.
			base.Load (row);
			
			if (row == null)
				return;

			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out _documentNumber, row["DocumentNumber"]);
			DBHelper.ReadField(out _orderPosition, row["OrderPosition"]);
			DBHelper.ReadField(out _documentationTypeID, row["DocumentationTypeID"]);
			DBHelper.ReadField(out _publishDate, row["PublishDate"]);
			DBHelper.ReadField(out _isActive, row["IsActive"]);
			// Each language in the collection reads its own column, named Name plus that
			// language's suffix, so the table needs such a column for every language the
			// collection contains.
			foreach (LanguageString languageString in _nameMl)
				{
				string text;
				DBHelper.ReadField(out text, row["Name" + languageString.DbFieldSuffix]);
				languageString.Text = text;
				}
			}

		#endregion



		#region Protected methods

		/// <summary>
		/// Writes every column Load reads except ID, whose value the updater manages.
		/// </summary>
		protected override void Store (DataRow row)
		{
			base.Store (row);
			
			if (row == null)
				return;

			row["OrderPosition"]= DBHelper.WriteField(_orderPosition);
			row["DocumentNumber"]= DBHelper.WriteField(_documentNumber);
			row["DocumentationTypeID"]= DBHelper.WriteField(_documentationTypeID);
			row["PublishDate"]= DBHelper.WriteField(_publishDate);
			row["IsActive"]= DBHelper.WriteField(_isActive);
			foreach (LanguageString languageString in _nameMl)
				row["Name" + languageString.DbFieldSuffix] = DBHelper.WriteField(languageString.Text);
			}

		private void SaveLinkedItems ()
			{
			// Debug.Assert is compiled only into debug builds.
			Debug.Assert (!IsEmpty, "Cannot save linked items before this item itself is saved.");


			// Store new modifications:
			if (ToAddLinkedLanguages != null)
				foreach (DocumentationFileLanguage doaItem in ToAddLinkedLanguages)
					{
					// Each pending language file is stamped with this file's ID before its own
					// Store, which matters for a file saved for the first time.
					doaItem.DocumentationFileID = _id;
					doaItem.Store ();
					}
			if (ToAddLinkedArticles != null)
				foreach (int linkedArticleID in ToAddLinkedArticles)
					{
					// Deleting the pair before inserting it leaves exactly one link row for this
					// file and article, even if the link already existed.
					AppHost.DataQuerier.ExecuteNonQuery (@"DELETE FROM [DocumentationFilesArticles] 
						WHERE [DocumentationFileID]=@DocumentationFileID AND [ArticleID]=@ArticleID", 
						AppHost.DataQuerier.CreateParameterCollection (AppHost.DataQuerier.CreateParameter ("@DocumentationFileID", ID),
							AppHost.DataQuerier.CreateParameter ("@ArticleID", linkedArticleID)));
			        AppHost.DataQuerier.ExecuteNonQuery (@"INSERT INTO [DocumentationFilesArticles] ([DocumentationFileID], [ArticleID]) 
                        VALUES (@DocumentationFileID,@ArticleID)",
						AppHost.DataQuerier.CreateParameterCollection (AppHost.DataQuerier.CreateParameter ("@DocumentationFileID", ID),
																	   AppHost.DataQuerier.CreateParameter ("@ArticleID", linkedArticleID)));
					}
			if (ToAddLinkedProductGroups != null)
				foreach (int linkedProductGroupID in ToAddLinkedProductGroups)
					{
					// Same delete-then-insert pairing as for articles, so each product group ends
					// with exactly one link row.
					AppHost.DataQuerier.ExecuteNonQuery (@"DELETE FROM [DocumentationFilesProductGroups] 
						WHERE [DocumentationFileID]=@DocumentationFileID AND [ProductGroupID]=@ProductGroupID", 
						AppHost.DataQuerier.CreateParameterCollection (AppHost.DataQuerier.CreateParameter ("@DocumentationFileID", ID),
							AppHost.DataQuerier.CreateParameter ("@ProductGroupID", linkedProductGroupID)));
					AppHost.DataQuerier.ExecuteNonQuery (@"INSERT INTO [DocumentationFilesProductGroups] 
						([DocumentationFileID], [ProductGroupID]) VALUES (@DocumentationFileID,@ProductGroupID)", 
						AppHost.DataQuerier.CreateParameterCollection (AppHost.DataQuerier.CreateParameter ("@DocumentationFileID", ID),
																	   AppHost.DataQuerier.CreateParameter ("@ProductGroupID", linkedProductGroupID)));
					}

			// Delete modifications:
			if (ToRemoveLinkedLanguages != null)
				foreach (DocumentationFileLanguage doaItem in ToRemoveLinkedLanguages)
					doaItem.Delete ();
			// Removals follow additions: an article ID queued in both lists is first inserted and
			// then deleted, so no link remains.
			if (ToRemoveLinkedArticles != null)
				foreach (int linkedArticleID in ToRemoveLinkedArticles)
					AppHost.DataQuerier.ExecuteNonQuery (@"DELETE FROM [DocumentationFilesArticles] 
						WHERE [DocumentationFileID]=@DocumentationFileID AND [ArticleID]=@ArticleID", 
						AppHost.DataQuerier.CreateParameterCollection (AppHost.DataQuerier.CreateParameter ("@DocumentationFileID", ID),
																	   AppHost.DataQuerier.CreateParameter ("@ArticleID", linkedArticleID)));
			if (ToRemoveLinkedProductGroups != null)
				foreach (int linkedProductGroupID in ToRemoveLinkedProductGroups)
					AppHost.DataQuerier.ExecuteNonQuery (@"DELETE FROM [DocumentationFilesProductGroups] 
					    WHERE [DocumentationFileID]=@DocumentationFileID AND [ProductGroupID]=@ProductGroupID", 
						AppHost.DataQuerier.CreateParameterCollection (AppHost.DataQuerier.CreateParameter ("@DocumentationFileID", ID),
																	   AppHost.DataQuerier.CreateParameter ("@ProductGroupID", linkedProductGroupID)));


			// Reset all storage space:
			ToAddLinkedLanguages = ToAddLinkedArticles = ToAddLinkedProductGroups = ToRemoveLinkedLanguages = ToRemoveLinkedArticles = ToRemoveLinkedProductGroups = null;
			}

		#endregion

		#region Static database information

		public static string TableName
			{
			get{
				return "DocumentationFiles";
				}
			}

		#endregion


		#region Public properties

		public string DocumentNumber
			{
			get{
				return _documentNumber;
				}
			set{
				_documentNumber = value;
				}
			}

		public int DocumentationTypeID
			{
			get{
				return _documentationTypeID;
				}
			set{
				_documentationTypeID = value;
				}
			}

		/// <summary>
		/// The setter replaces the whole collection, and Load, Store and Name then work on the new
		/// one.
		/// </summary>
		public LanguageStringCollection NameMl
			{
			get{
				return _nameMl;
				}
			set{
				_nameMl = value;
				}
			}

		public DateTime PublishDate
			{
			get{
				return _publishDate;
				}
			set{
				_publishDate = value;
				}
			}

		public bool IsActive
			{
			get{
				return _isActive;
				}
			set{
				_isActive = value;
				}
			}

		#endregion
		


		#region ICloneable implementation

		public object Clone()
			{
			// Copying goes through CopyFrom, so the clone has the same ID and would update the
			// same row when stored.
			DocumentationFile attachment = new DocumentationFile (AppHost);
			attachment.CopyFrom (this);
			return attachment;
			}

		public override void CopyFrom (object o)
			{
			base.CopyFrom (o);

			DocumentationFile source = o as DocumentationFile;
			if (source != null)
				{
				_id = source.ID;
				_documentNumber = source._documentNumber;
				_orderPosition = source._orderPosition;
				DocumentationTypeID = source.DocumentationTypeID;
				// The name collection is cloned rather than shared by reference.
				_nameMl = source._nameMl.Clone() as LanguageStringCollection;
				_publishDate = source._publishDate;
				_isActive = source._isActive;
				// ArrayList.Clone is shallow, so the clone's language lists hold the same
				// DocumentationFileLanguage objects as the source's.
				ToAddLinkedLanguages = source.ToAddLinkedLanguages == null ? null : source.ToAddLinkedLanguages.Clone() as ArrayList;
				// The ID lists are copied through DeepCloneInts instead.
				ToAddLinkedArticles = DeepCloneInts (source.ToAddLinkedArticles) as ArrayList;
				ToAddLinkedProductGroups = DeepCloneInts (source.ToAddLinkedProductGroups) as ArrayList;
				ToRemoveLinkedLanguages = source.ToRemoveLinkedLanguages == null ? null : source.ToRemoveLinkedLanguages.Clone() as ArrayList;
				ToRemoveLinkedArticles = DeepCloneInts (source.ToRemoveLinkedArticles) as ArrayList;
				ToRemoveLinkedProductGroups = DeepCloneInts (source.ToRemoveLinkedProductGroups) as ArrayList;
				}
			}

		#endregion


		#region IComparable Members

		public int CompareTo(object obj)
			{
			// Order is documentation type first, then OrderPosition, then Name, then document
			// number.
			var reference = obj as DocumentationFile;

			// For example, two files of the same type with equal positions and equal names compare
			// by document number; with positions 1 and 3, the first sorts ahead whatever the
			// names.
			if (DocumentationTypeID == reference.DocumentationTypeID)
				if (OrderPosition == reference.OrderPosition)
					if (Name == reference.Name)
						return _documentNumber.CompareTo (reference._documentNumber);
					else
						return Name.CompareTo (reference.Name);
				else
					return OrderPosition.CompareTo (reference.OrderPosition);
			else
				{
				// Both types are loaded from the database, and when either is missing the two
				// files count as equal.
				DocumentationType thisProductGroup = this.DocumentationType;
				DocumentationType refProductGroup = reference.DocumentationType;
				
				return thisProductGroup == null || refProductGroup == null ? 0 : thisProductGroup.CompareTo (refProductGroup);
				}
			}

		#endregion
		}
	}
