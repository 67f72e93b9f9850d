/*
 * Maps one row of the DocumentationFiles table to an object with a multilingual name, and keeps
 * pending changes to its links with languages, product groups and articles. Load fills the fields
 * from a DataRow, and Store writes them back through an updater. After that, SaveLinkedItems
 * applies the queued link changes using the record's ID. The Add and Remove methods only queue
 * changes in six lists that are created on first use, and nothing reaches the database until Store
 * runs. The Linked properties lay these pending lists over what the database currently returns,
 * and CompareTo orders files by type, position, name and document number.
 */
using System;
using System.Data;
using System.Collections;
using AppHost = Caldedex.Vap.Runtime.Base.AppHost;
using Caldedex.Vap.Resources;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Caldedex.Runtime.DataLayer.Vap;
using Caldedex.Runtime.DataLayer.Article;
using Caldedex.Runtime.DataLayer.ProductGroup;
using Caldedex.Runtime.Data;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;

namespace Caldedex.Runtime.DataLayer.Documentation
{
    /// <summary>
    /// Stellt die Klasse "DocumentationFile" dar, die die DB-Zeile einer Dokumentation repräsentiert.
    /// </summary>
    public class DocumentationFile : DboBase, ICloneable, IComparable
    {
        #region Fields

        private int _orderPosition;
        private string _documentNumber;
        private int _documentationTypeID;
        /// <summary>
        /// One LanguageString per language. Load and Store read and write one column for each
        /// entry, named "Name" plus that entry's DbFieldSuffix.
        /// </summary>
        private LanguageStringCollection _nameMl = new LanguageStringCollection(true);
        private DateTime _publishDate;
        /// <summary>
        /// A new instance starts active until Load, CopyFrom or the setter changes it.
        /// </summary>
        private bool _isActive = true;

        /// <summary>
        /// Cache filled on the first read of the DocumentationType property. Load and CopyFrom
        /// never write it.
        /// </summary>
        private DocumentationType _documentationType;

        /// <summary>
        /// Collection in der hinzuzufügenden Daten verwaltet werden.
        /// </summary>
        private ArrayList ToAddLinkedLanguages;
        /// <summary>
        /// Collection in der hinzuzufügenden Daten verwaltet werden.
        /// </summary>
        private ArrayList ToAddLinkedProductGroups;
        /// <summary>
        /// Collection in der hinzuzufügenden Daten verwaltet werden.
        /// </summary>
        private ArrayList ToAddLinkedArticles;

        /// <summary>
        /// Collection in der zu entfernende Daten verwaltet werden.
        /// </summary>
        private ArrayList ToRemoveLinkedLanguages;
        /// <summary>
        /// Collection in der zu entfernende Daten verwaltet werden.
        /// </summary>
        private ArrayList ToRemoveLinkedProductGroups;
        /// <summary>
        /// Collection in der zu entfernende Daten verwaltet werden.
        /// </summary>
        private ArrayList ToRemoveLinkedArticles;

        #endregion

        #region Store & Delete

        /// <summary>
        /// The main row is saved first and the link changes second. _id is passed by ref so the
        /// updater can set it, and every link statement in SaveLinkedItems is written with that ID.
        /// </summary>
        public override void Store()
        {
            using (IAdoNetUpdater updater = AppHost.Host.Current.DataQuerier.CreateUpdater())
            {
                // Looks up the stored row for this ID, if there is one. CheckGetOrAddNewRow then
                // returns the row that Store(DataRow) fills.
                updater.Open("SELECT * FROM [DocumentationFiles] WHERE ID= @ID",
                    AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                    AppHost.Host.Current.DataQuerier.CreateParameter("@ID", ID)));
                DataRow row = updater.CheckGetOrAddNewRow();

                this.Store(row);

                updater.Update(ref _id, TableName);
            }
            // Runs after the using block, so the updater is already disposed when the link
            // statements execute.
            SaveLinkedItems();
        }

        /// <summary>
        /// Deletes only the DocumentationFiles row and does nothing for an empty object. It issues
        /// no statements against the link tables and leaves the pending lists as they are.
        /// </summary>
        public override void Delete()
        {
            if (!this.IsEmpty)
            {
                AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
                    "DELETE FROM [DocumentationFiles] WHERE [ID]=@ID",
                    AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                    AppHost.Host.Current.DataQuerier.CreateParameter("@ID", ID)));
            }
        }

        #endregion

        #region Linked...

        /// <summary>
        /// Queues the language object itself rather than an ID, because SaveLinkedItems sets its
        /// DocumentationFileID and stores it. An entry that is already in the add list (compared
        /// with ==) is not queued twice. Unlike the product group and article versions, this method
        /// leaves the remove list unchanged.
        /// </summary>
        public void AddLinkedLanguage(DocumentationFileLanguage l)
        {
            if (ToAddLinkedLanguages == null)
            {
                ToAddLinkedLanguages = new ArrayList();
            }
            foreach (DocumentationFileLanguage o in ToAddLinkedLanguages)
            {
                if (o == l) return;
            }
            ToAddLinkedLanguages.Add(l);
        }

        /// <summary>
        /// Queues the product group's ID, and the same ID can be queued more than once. Every
        /// occurrence of the ID is then taken out of the remove list; the while loop is needed
        /// because ArrayList.Remove drops only the first match. An add that follows a remove
        /// therefore cancels the removal.
        /// </summary>
        public void AddLinkedProductGroup(ProductGroup.ProductGroup l)
        {
            if (ToAddLinkedProductGroups == null)
            {
                ToAddLinkedProductGroups = new ArrayList();
            }
            ToAddLinkedProductGroups.Add(l.ID);
            while (ToRemoveLinkedProductGroups != null && ToRemoveLinkedProductGroups.Contains(l.ID)) ToRemoveLinkedProductGroups.Remove(l.ID);
        }

        /// <summary>
        /// Works like AddLinkedProductGroup for article IDs: it queues the ID and clears every copy
        /// of it from the remove list.
        /// </summary>
        public void AddLinkedArticle(Article.Article l)
        {
            if (ToAddLinkedArticles == null)
            {
                ToAddLinkedArticles = new ArrayList();
            }
            ToAddLinkedArticles.Add(l.ID);
            while (ToRemoveLinkedArticles != null && ToRemoveLinkedArticles.Contains(l.ID)) ToRemoveLinkedArticles.Remove(l.ID);
        }

        /// <summary>
        /// Takes the first equal entry out of the add list, so a language added and then removed
        /// before Store is never stored. The object is still queued, and SaveLinkedItems calls its
        /// Delete.
        /// </summary>
        public void RemoveLinkedLanguage(DocumentationFileLanguage l)
        {
            if (ToRemoveLinkedLanguages == null)
            {
                ToRemoveLinkedLanguages = new ArrayList();
            }
            if (ToAddLinkedLanguages != null)
            {
                ToAddLinkedLanguages.Remove(l);
            }
            ToRemoveLinkedLanguages.Add(l);
        }

        /// <summary>
        /// Queues the ID for deletion and leaves the add list unchanged.
        /// </summary>
        public void RemoveLinkedProductGroup(ProductGroup.ProductGroup l)
        {
            if (ToRemoveLinkedProductGroups == null)
            {
                ToRemoveLinkedProductGroups = new ArrayList();
            }
            ToRemoveLinkedProductGroups.Add(l.ID);
        }

        /// <summary>
        /// Article counterpart of RemoveLinkedProductGroup: it queues the article ID for deletion
        /// only.
        /// </summary>
        public void RemoveLinkedArticle(Article.Article l)
        {
            if (ToRemoveLinkedArticles == null)
            {
                ToRemoveLinkedArticles = new ArrayList();
            }
            ToRemoveLinkedArticles.Add(l.ID);
        }

        #endregion

        #region Misc

        /// <summary>
        /// Returns the document number, which is null for a file that was never loaded and never
        /// given one.
        /// </summary>
        public override string ToString()
        {
            return _documentNumber;
        }

        #endregion Misc

        #region Properties

        /// <summary>
        /// Symbolische Bezeichnung
        /// </summary>
        public string Name
        {
            // Read-only. The name is changed through NameMl.
            get
            {
				return _nameMl.GetString();
            }
        }

        public int OrderPosition
        {
            get
            {
                return _orderPosition;
            }
            set
            {
                _orderPosition = value;
            }
        }

        /// <summary>
        /// Anzeigname
        /// </summary>
        public string EffectiveDisplayName
        {
            get
            {
                // There is no separate field; this returns the same text as Name.
                return Name;
            }
        }

        /// <summary>
        /// (Unterdrückt wenn nicht gesetzt (=DateTime.MinValue)) als MonatName + Jahr formatierter Veröffentlichungsdatum 
        /// </summary>
        public string FormattedPublishDate
        {
            get
            {
                // DateTime.MinValue marks an unset date. Returning null lets callers hide the date
                // instead of showing a year-one value.
                if (_publishDate == DateTime.MinValue) return null;
                // The format gives the full month name and a four-digit year in the current thread
                // culture, so the month name follows that culture's language.
                return _publishDate.ToString("MMMM yyyy"); 
            }
        }
        
        /// <summary>
        /// Zugeordnete Artikel
        /// </summary>
        public Article.Article[] LinkedArticles
        {
            get
            {
                // Builds the list in two passes. The first takes the rows from
                // GetDocumentationFileArticles minus pending removals; the second appends pending
                // additions that are not already present. Every read runs the procedure again, so
                // callers that need the result more than once should keep it.
                ArrayList articles = new ArrayList();
                DataTable table = AppHost.Host.Current.DataQuerier.ExecuteTable(
                    "EXECUTE [GetDocumentationFileArticles] @DocumentationFileID=@DocumentationFileID",
                    AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                    AppHost.Host.Current.DataQuerier.CreateParameter("@DocumentationFileID", ID)));
                // A null table is treated like an empty result, which leaves only the pending
                // additions.
                if (table != null)
                {
                    Article.Article a;
                    bool toAdd;
                    foreach (DataRow row in table.Rows)
                    {
                        a = new Article.Article();
                        a.Load(row);
                        // Rows that load as empty objects are skipped.
                        if (!a.IsEmpty)
                        {
                            toAdd = true;
                            // A stored link is hidden when its ID is queued for removal, unless it
                            // is also queued for adding. Example: the database returns articles 5
                            // and 7, the remove list is {7} and there is no add list, so this pass
                            // keeps only 5.
                            if (ToRemoveLinkedArticles != null && ToRemoveLinkedArticles.IndexOf(a.ID) >= 0)
                            {
                                if (ToAddLinkedArticles == null || ToAddLinkedArticles.IndexOf(a.ID) < 0)
                                {
                                    toAdd = false;
                                }
                            }
                            if (toAdd) articles.Add(a);
                        }
                    }
                    
                }
                // Each pending ID that is not yet in the list is fetched through DboManager and
                // appended, and IDs it returns null for are dropped. Continuing the example with
                // an add list of {9}: 9 is not among {5}, so article 9 is fetched and the result
                // is 5, 9.
                if (ToAddLinkedArticles != null)
                {
                    bool exists;
                    foreach (int id in ToAddLinkedArticles)
                    {
                        exists = false;
                        foreach (Article.Article l in articles)
                        {
                            if (l.ID == id)
                            {
                                if (ToRemoveLinkedArticles == null || ToRemoveLinkedArticles.IndexOf(id)<0)
                                {
                                    exists = true;
                                    break;
                                }
                            }
                        }
                        if (!exists)
                        {
                            Article.Article l = AppHost.Host.Current.DboManager.GetArticleByID(id);
                            if (l != null) articles.Add(l);
                        }
                    }
                }
                // Returns null rather than an empty array when nothing is linked, so callers must
                // test for null.
                if (articles.Count == 0) return null;
                return (Article.Article[])articles.ToArray(typeof(Article.Article));
            }
        }

        /// <summary>
        /// Zugeordnete Warengruppen
        /// </summary>
        public ProductGroup.ProductGroup[] LinkedProductGroups
        {
            // Uses the same two-pass merge as LinkedArticles, over
            // GetDocumentationFileProductGroups and the product group lists. Pending IDs are
            // resolved through GetProductGroupByID.
            get
            {
                ArrayList productGroups = new ArrayList();
                DataTable table = AppHost.Host.Current.DataQuerier.ExecuteTable(
                    "EXECUTE [GetDocumentationFileProductGroups] @DocumentationFileID=@DocumentationFileID",
                    AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                    AppHost.Host.Current.DataQuerier.CreateParameter("@DocumentationFileID", ID)));
                if (table != null)
                {
                    ProductGroup.ProductGroup l;
                    bool toAdd;
                    foreach (DataRow row in table.Rows)
                    {
                        l = new ProductGroup.ProductGroup();
                        l.Load(row);
                        if (!l.IsEmpty)
                        {
                            toAdd = true;
                            if (ToRemoveLinkedProductGroups != null && ToRemoveLinkedProductGroups.IndexOf(l.ID) >= 0)
                            {
                                if (ToAddLinkedProductGroups == null || ToAddLinkedProductGroups.IndexOf(l.ID) < 0)
                                {
                                    toAdd = false;
                                }
                            }
                            if (toAdd) productGroups.Add(l);
                        }
                    }
                    
                }
                if (ToAddLinkedProductGroups != null)
                {
                    bool exists;
                    foreach (int id in ToAddLinkedProductGroups)
                    {
                        exists = false;
                        foreach (ProductGroup.ProductGroup l in productGroups)
                        {
                            if (l.ID == id)
                            {
                                if (ToRemoveLinkedProductGroups == null || ToRemoveLinkedProductGroups.IndexOf(id)<0)
                                {
                                    exists = true;
                                    break;
                                }
                            }
                        }
                        if (!exists)
                        {
                            ProductGroup.ProductGroup l = AppHost.Host.Current.DboManager.GetProductGroupByID(id);
                            if (l != null) productGroups.Add(l);
                        }
                    }   
                }
                // Returns null instead of an empty array, as LinkedArticles does.
                if (productGroups.Count == 0) return null;
                return (ProductGroup.ProductGroup[])productGroups.ToArray(typeof(ProductGroup.ProductGroup));
            }
        }

        /// <summary>
        /// Zugeordnete Sprachen
        /// </summary>
        public DocumentationFileLanguage[] LinkedLanguages
        {
            // Uses the same merge as LinkedArticles, but the pending lists hold
            // DocumentationFileLanguage objects, so entries are matched as objects rather than by
            // ID. Queued objects are appended directly, with no database lookup.
            get
            {
                ArrayList productLanguages = new ArrayList();
                DataTable table = AppHost.Host.Current.DataQuerier.ExecuteTable(
                    "EXECUTE [GetDocumentationFileLanguages] @DocumentationFileID=@DocumentationFileID",
                    AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                    AppHost.Host.Current.DataQuerier.CreateParameter("@DocumentationFileID", ID)));
                if (table != null)
                {
                    DocumentationFileLanguage l;
                    bool toAdd;
                    foreach (DataRow row in table.Rows)
                    {
                        l = new DocumentationFileLanguage();
                        l.Load(row);
                        if (!l.IsEmpty)
                        {
                            toAdd = true;
                            // IndexOf compares with Equals, so a freshly loaded row matches a
                            // queued object only if that type's Equals treats the two as equal.
                            if (ToRemoveLinkedLanguages != null && ToRemoveLinkedLanguages.IndexOf(l) >= 0)
                            {
                                if (ToAddLinkedLanguages == null || ToAddLinkedLanguages.IndexOf(l) < 0)
                                {
                                    toAdd = false;
                                }
                            }
                            if (toAdd) productLanguages.Add(l);
                        }
                    }
                }
                if (ToAddLinkedLanguages != null)
                {
                    bool exists;
                    foreach (DocumentationFileLanguage l2 in ToAddLinkedLanguages)
                    {
                        exists = false;
                        foreach (DocumentationFileLanguage l in productLanguages)
                        {
                            // For a class type, == compares references unless the type overloads
                            // the operator.
                            if (l == l2)
                            {
                                if (ToRemoveLinkedLanguages == null || ToRemoveLinkedLanguages.IndexOf(l2) < 0)
                                {
                                    exists = true;
                                    break;
                                }
                            }
                        }
                        // Queued objects that are empty are not listed.
                        if (!exists && !l2.IsEmpty) productLanguages.Add(l2);
                    }
                }
                // Returns null when no language remains, like the other Linked properties.
                if (productLanguages.Count == 0) return null;
                return (DocumentationFileLanguage[])productLanguages.ToArray(typeof(DocumentationFileLanguage));
            }
        }

        public DocumentationType DocumentationType
        {
            get
            {
                // Loaded once from DboManager by _documentationTypeID and then cached. Setting
                // DocumentationTypeID or calling Load later does not clear this cache.
                if (_documentationType == null)
                {
                    _documentationType = AppHost.Host.Current.DboManager.GetDocumentTypeByID(_documentationTypeID);
                }
                return _documentationType;
            }
        }

        #endregion

        #region Load & Store

        /// <summary>
        /// Gets the name of the model's table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Passed to updater.Update in Store.
                return "DocumentationFiles";
            }
        }

        /// <summary>
        /// Gets or sets the DocumentNumber.
        /// </summary>
        public string DocumentNumber
        {
            get
            {
                return this._documentNumber;
            }
            set
            {
                this._documentNumber = value;
            }
        }

        /// <summary>
        /// Symbolische Bezeichnung mehrsprachig
        /// </summary>
        public LanguageStringCollection NameMl
        {
            get
            {
                return this._nameMl;
            }
            set
            {
                this._nameMl = value;
            }
        }

        /// <summary>
        /// Gets or sets the DocumentationTypeID.
        /// </summary>
        public int DocumentationTypeID
        {
            get
            {
                return this._documentationTypeID;
            }
            set
            {
                this._documentationTypeID = value;
            }
        }

        /// <summary>
        /// Gets or sets the PublishDate.
        /// </summary>
        public DateTime PublishDate
        {
            get
            {
                return this._publishDate;
            }
            set
            {
                this._publishDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the IsActive.
        /// </summary>
        public bool IsActive
        {
			get
			{
				return this._isActive;
			}
			set
			{
				this._isActive = value;
			}
        }

        /// <summary>
        /// Retrives the fields from the supplied DataRow into the object.
        /// </summary>
        /// <param name="row">DataRow containing the dataes.</param>
        public override void Load(DataRow row)
        {
            // The base load runs before the null check, so the base class also receives null rows.
            // This class reads columns only when a row is present.
            base.Load(row);
            if (row == null) return;
            // Columns are read by name, and the DataRow indexer throws if a column is missing from
            // the result set.
            DBHelper.ReadField(out this._id, row["ID"]);
            DBHelper.ReadField(out this._documentNumber, row["DocumentNumber"]);
            DBHelper.ReadField(out this._orderPosition, row["OrderPosition"]);
            DBHelper.ReadField(out this._documentationTypeID, row["DocumentationTypeID"]);
            DBHelper.ReadField(out this._publishDate, row["PublishDate"]);
            DBHelper.ReadField(out this._isActive, row["IsActive"]);
            string s;
            // The entries of the name collection decide which Name columns the row must contain:
            // one per entry, named "Name" plus its DbFieldSuffix.
            foreach (LanguageString ml in _nameMl)
            {
                DBHelper.ReadField(out s, row["Name" + ml.DbFieldSuffix]);
                ml.Text = s;
            }
        }

        /// <summary>
        /// Stores the fields of the object into the supplied DataRow.
        /// </summary>
        /// <param name="row"></param>
        protected override void Store(DataRow row)
        {
            // Mirrors Load except for ID, which this method does not write. The set of columns
            // must match the one Load reads.
            base.Store(row);
            if (row == null) return;
            row["OrderPosition"] = DBHelper.WriteField(_orderPosition);
            row["DocumentNumber"] = DBHelper.WriteField(this._documentNumber);
            row["DocumentationTypeID"] = DBHelper.WriteField(this._documentationTypeID);
            row["PublishDate"] = DBHelper.WriteField(this._publishDate);
            row["IsActive"] = DBHelper.WriteField(this._isActive);
            foreach (LanguageString ml in _nameMl)
            {
                row["Name" + ml.DbFieldSuffix] = DBHelper.WriteField(ml.Text);
            }
        }

        /// <summary>
        /// Applies the six pending lists in a fixed order: it stores languages, inserts article and
        /// product group links, deletes languages, and finally deletes link rows. Afterwards it
        /// clears every list so that a second Store does not repeat the work. It must run after the
        /// main row has its ID, because every statement uses that ID.
        /// </summary>
        private void SaveLinkedItems()
        {
            if (ToAddLinkedLanguages != null)
            {
                foreach (DocumentationFileLanguage l in ToAddLinkedLanguages)
                {
                    // Ties each queued language to this file's ID before storing it. This matters
                    // when the file had no ID yet at the time the language was queued.
                    l.DocumentationFileID = this._id;
                    l.Store();
                }
            }

            if (ToAddLinkedArticles != null)
            {
                // For each queued article ID, the existing pair is deleted before the insert.
                // Queuing an ID twice, or adding an article that is already linked, therefore
                // leaves one link row for that pair.
                foreach (int productID in ToAddLinkedArticles)
                {
                    AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
                        @"DELETE FROM [DocumentationFilesArticles] 
						WHERE [DocumentationFileID]=@DocumentationFileID AND [ArticleID]=@ArticleID",
                        AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                        AppHost.Host.Current.DataQuerier.CreateParameter("@DocumentationFileID", this.ID),
                        AppHost.Host.Current.DataQuerier.CreateParameter("@ArticleID", productID)));

                    AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
                        @"INSERT INTO [DocumentationFilesArticles] ([DocumentationFileID], [ArticleID]) 
                        VALUES (@DocumentationFileID,@ArticleID)",
                        AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                        AppHost.Host.Current.DataQuerier.CreateParameter("@DocumentationFileID", this.ID),
                        AppHost.Host.Current.DataQuerier.CreateParameter("@ArticleID", productID)));
                }
            }

            // Same delete-then-insert pattern for product group links.
            if (ToAddLinkedProductGroups != null)
            {
                foreach (int productID in ToAddLinkedProductGroups)
                {
                    AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
                        @"DELETE FROM [DocumentationFilesProductGroups] 
						WHERE [DocumentationFileID]=@DocumentationFileID AND [ProductGroupID]=@ProductGroupID",
                        AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                        AppHost.Host.Current.DataQuerier.CreateParameter("@DocumentationFileID", this.ID),
                        AppHost.Host.Current.DataQuerier.CreateParameter("@ProductGroupID", productID)));

                    AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
                        @"INSERT INTO [DocumentationFilesProductGroups] 
						([DocumentationFileID], [ProductGroupID]) VALUES (@DocumentationFileID,@ProductGroupID)",
                        AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                        AppHost.Host.Current.DataQuerier.CreateParameter("@DocumentationFileID", this.ID),
                        AppHost.Host.Current.DataQuerier.CreateParameter("@ProductGroupID", productID)));
                }
            }

            // Removals run only after all additions, and each queued language object deletes
            // itself.
            if (ToRemoveLinkedLanguages != null)
            {
                foreach (DocumentationFileLanguage l in ToRemoveLinkedLanguages)
                {
                    l.Delete();
                }
            }

            // Deletes only this file's link rows for the queued IDs; the articles themselves are
            // untouched.
            if (ToRemoveLinkedArticles != null)
            {
                foreach (int productID in ToRemoveLinkedArticles)
                {
                    AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
                        @"DELETE FROM [DocumentationFilesArticles] 
						WHERE [DocumentationFileID]=@DocumentationFileID AND [ArticleID]=@ArticleID",
                        AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                        AppHost.Host.Current.DataQuerier.CreateParameter("@DocumentationFileID", this.ID),
                        AppHost.Host.Current.DataQuerier.CreateParameter("@ArticleID", productID)));
                }
            }

            // Same deletion for product group links. These are the last statements executed.
            if (ToRemoveLinkedProductGroups != null)
            {
                foreach (int productID in ToRemoveLinkedProductGroups)
                {
                    AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
                        @"DELETE FROM [DocumentationFilesProductGroups] 
					    WHERE [DocumentationFileID]=@DocumentationFileID AND [ProductGroupID]=@ProductGroupID",
                        AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                        AppHost.Host.Current.DataQuerier.CreateParameter("@DocumentationFileID", this.ID),
                        AppHost.Host.Current.DataQuerier.CreateParameter("@ProductGroupID", productID)));
                }
            }      
            {
                // Resetting every list to null returns the object to a state with no pending
                // changes, and the Add and Remove methods create new lists on demand. This line is
                // reached only if every statement above succeeded; after an exception the lists
                // keep their entries.
                ToAddLinkedLanguages = ToAddLinkedArticles = ToAddLinkedProductGroups = ToRemoveLinkedLanguages = ToRemoveLinkedArticles = ToRemoveLinkedProductGroups = null;
            }
        }


        #endregion

        #region IClonable Members

        /// <summary>
        /// Returns a new instance filled by CopyFrom, including the pending link changes.
        /// </summary>
        public object Clone()
        {
            DocumentationFile o = new DocumentationFile();
            o.CopyFrom(this);
            return o;
        }

        /// <summary>
        /// Copies the stored fields and clones the name collection, so editing the copy's names
        /// leaves the source unchanged. The language lists are copied with ArrayList.Clone, a
        /// shallow copy, so both objects share the same DocumentationFileLanguage instances. The ID
        /// lists go through DeepCloneInts. The cached DocumentationType is not copied and is looked
        /// up again on first use. If o is not a DocumentationFile, only base.CopyFrom runs.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            DocumentationFile file = o as DocumentationFile;
            if (file != null)
            {
                _id = file.ID;
                _documentNumber = file._documentNumber;
                _orderPosition = file._orderPosition;
                // Assigned through the property setter, which only sets the field.
                DocumentationTypeID = file.DocumentationTypeID;
                _nameMl = file._nameMl.Clone() as LanguageStringCollection;
				_publishDate = file._publishDate;
                _isActive = file._isActive;
                ToAddLinkedLanguages = file.ToAddLinkedLanguages == null ? null : file.ToAddLinkedLanguages.Clone() as ArrayList;
                ToAddLinkedArticles = DeepCloneInts(file.ToAddLinkedArticles) as ArrayList;
                ToAddLinkedProductGroups = DeepCloneInts(file.ToAddLinkedProductGroups) as ArrayList;
                ToRemoveLinkedLanguages = file.ToRemoveLinkedLanguages == null ? null : file.ToRemoveLinkedLanguages.Clone() as ArrayList;
                ToRemoveLinkedArticles = DeepCloneInts(file.ToRemoveLinkedArticles) as ArrayList;
                ToRemoveLinkedProductGroups = DeepCloneInts(file.ToRemoveLinkedProductGroups) as ArrayList;
            }
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Within the same DocumentationTypeID, files are sorted by OrderPosition, then Name, then
        /// DocumentNumber. Files of different types are ordered by their DocumentationType objects.
        /// Example: two files of the same type with positions 10 and 20 compare by position, so the
        /// first one gets a negative value.
        /// </summary>
        public int CompareTo(object obj)
        {
            DocumentationFile x = obj as DocumentationFile;
            if (this.DocumentationTypeID == x.DocumentationTypeID)
            {
                if (this.OrderPosition == x.OrderPosition)
                {
                    // Equal names, including two null names, fall through to the document number.
                    if (this.Name == x.Name)
                    {
                        return this._documentNumber.CompareTo(x._documentNumber);
                    }
                    else
                    {
                        return this.Name.CompareTo(x.Name);
                    }
                }
                else
                {
                    return this.OrderPosition.CompareTo(x.OrderPosition);
                }
            }
            DocumentationType ft1 = this.DocumentationType;
            DocumentationType ft2 = x.DocumentationType;
            // If either type cannot be resolved, the two files count as equal, which leaves their
            // relative order to the sort.
            if (ft1 == null || ft2 == null) return 0;
            return ft1.CompareTo(ft2);
        }

        #endregion

    }
}
