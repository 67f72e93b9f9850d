/*
 * Represents one row of the ProductGroups table. Groups form a tree through ParentID and carry
 * multilingual description, display name and column caption texts, three visibility flags and four
 * image file names. Static list properties run stored procedures and turn each row into an object
 * through Load(DataRow). Instance properties either query on every access or cache the first
 * DboManager result in a private field. Store() fills a row through Store(DataRow), which rejects
 * a group that is its own parent, and Delete() removes the row and then the referenced image
 * files.
 */
using System;
using System.Collections;
using System.Data;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Caldedex.Vap.Runtime.Base;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Caldedex.Vap.Runtime.BusinessLogic;
using Caldedex.Vap.Runtime.Data;
using Caldedex.Vap.Runtime.Helper;
using Caldedex.Runtime.Data;
using Caldedex.Runtime.DataLayer.Article;
using Caldedex.Runtime.DataLayer.Documentation;

namespace Caldedex.Runtime.DataLayer.ProductGroup
{
	public class ProductGroup : DboBase, ICloneable, IComparable
	{
		#region DB Fieldname suffixes
		#region TableName constants
		/// <summary>The ProductGroups table's name</summary>
		private static string TableName
		{
			get { return "ProductGroups"; }
		}
		#endregion
		#endregion
		#region Properties
		/// <summary>
		/// product_groups is placed verbatim inside the IN list, so the caller passes a ready SQL
		/// list of Title literals, for example 'A1','B2'. Every group with one of those titles gets
		/// t.Type as its ArticleType column.
		/// </summary>
		public static void ConnectToArticleType( ArticleType t , string product_groups )
		{
			AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
				string.Format(@"UPDATE [{0}] SET ArticleType={1} WHERE [Title] IN({2})",TableName,t.Type,product_groups)
				);
		}
		#region Static
		/// <summary>
		/// Get all product groups for Internet.
		/// </summary>
		/// <returns>The product groups (null if there are no groups)</returns>
		public static ProductGroup[] AllProductGroupsForInternet
		{
			// This is the pattern shared by all the static list properties. No table, or no
			// non-empty group, yields null, never an empty array. The order is whatever the
			// procedure returns.
			get
			{
				DataTable dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable(string.Format("EXECUTE [GetAllProductGroupsForInternet]"));
				if (dataTable == null)
					return null;

				ArrayList productGroups = new ArrayList(dataTable.Rows.Count);
				foreach (DataRow row in dataTable.Rows)
				{
					ProductGroup productGroup = new ProductGroup();
					productGroup.Load(row);
					if (!productGroup.IsEmpty)
						productGroups.Add(productGroup);
				}

				if (productGroups.Count == 0)
					return null;
				else
					return (ProductGroup[])productGroups.ToArray(typeof(ProductGroup));
			}
		}
		/// <summary>
		/// Get all product groups for Printed catalogue.
		/// </summary>
		/// <returns>The product groups (null if there are no groups)</returns>
		public static ProductGroup[] AllProductGroupsForPrintedCatalogue
		{
			get
			{
				DataTable dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable(string.Format("EXECUTE [GetAllProductGroupsForPrintedCatalogue]"));
				if (dataTable == null)
					return null;

				ArrayList productGroups = new ArrayList(dataTable.Rows.Count);
				foreach (DataRow row in dataTable.Rows)
				{
					ProductGroup productGroup = new ProductGroup();
					productGroup.Load(row);
					if (!productGroup.IsEmpty)
						productGroups.Add(productGroup);
				}

				if (productGroups.Count == 0)
					return null;
				else
					return (ProductGroup[])productGroups.ToArray(typeof(ProductGroup));
			}
		}
		/// <summary>
		/// Get all product groups for Vap.
		/// </summary>
		/// <returns>The product groups (null if there are no groups)</returns>
		public static ProductGroup[] AllProductGroupsForVap
		{
			get
			{
				DataTable dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable(string.Format("EXECUTE [GetAllProductGroupsForVap]"));
				if (dataTable == null)
					return null;

				ArrayList productGroups = new ArrayList(dataTable.Rows.Count);
				foreach (DataRow row in dataTable.Rows)
				{
					ProductGroup productGroup = new ProductGroup();
					productGroup.Load(row);
					if (!productGroup.IsEmpty)
						productGroups.Add(productGroup);
				}

				if (productGroups.Count == 0)
					return null;
				else
					return (ProductGroup[])productGroups.ToArray(typeof(ProductGroup));
			}
		}
		/// <summary>
		/// Get all root product groups.
		/// </summary>
		/// <returns>The product groups (null if there are no groups)</returns>
		public static ProductGroup[] RootProductGroups
		{
			get
			{
				// Which groups count as roots is decided by the procedure, not by any ParentID
				// test in this code.
				DataTable dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable(string.Format("EXECUTE [GetRootProductGroups]"));
				if (dataTable == null)
					return null;

				ArrayList productGroups = new ArrayList(dataTable.Rows.Count);
				foreach (DataRow row in dataTable.Rows)
				{
					ProductGroup productGroup = new ProductGroup();
					productGroup.Load(row);
					if (!productGroup.IsEmpty)
						productGroups.Add(productGroup);
				}

				if (productGroups.Count == 0)
					return null;
				else
					return (ProductGroup[])productGroups.ToArray(typeof(ProductGroup));
			}
		}

		/// <summary>
		/// Queried anew on every access, like the other static lists; nothing is cached.
		/// </summary>
		public static ProductGroup[] NewImportedProductGroups
		{
			get
			{
				// Leeres Result Set - Typed Result Set wg. Nullable Column nicht möglich
				DataTable dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable(string.Format("EXECUTE [GetNewImportedProductGroups]"));
				if (dataTable == null)
					return null;

				ArrayList productGroups = new ArrayList(dataTable.Rows.Count);
				foreach (DataRow row in dataTable.Rows)
				{
					ProductGroup productGroup = new ProductGroup();
					productGroup.Load(row);
					if (!productGroup.IsEmpty)
						productGroups.Add(productGroup);
				}

				if (productGroups.Count == 0)
					return null;
				else
					return (ProductGroup[])productGroups.ToArray(typeof(ProductGroup));
			}
		}
		#endregion
		#region Assignment
		#endregion
		#region Logic
		/// <summary>
		/// Field initializers run here. That includes OrderPosition, which queries the database, so
		/// even rows built in the list loaders or in Clone cost that call before Load or CopyFrom
		/// overwrites the value.
		/// </summary>
		public ProductGroup()
		{
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Store this instance.
		/// </summary>
		public override void Store()
		{
			// Opens the updater on the row matching ID. CheckGetOrAddNewRow gives that row or a
			// new one, Store(DataRow) fills it, and Update writes it, taking _id by reference.
			using (IAdoNetUpdater updater = AppHost.Host.Current.DataQuerier.CreateUpdater())
			{
				updater.Open(
					"SELECT * FROM [ProductGroups] WHERE ID= @ID",
					AppHost.Host.Current.DataQuerier.CreateParameterCollection(
					AppHost.Host.Current.DataQuerier.CreateParameter("@ID", ID))
					);
				DataRow row = updater.CheckGetOrAddNewRow();
				this.Store(row);
				updater.Update(ref _id, TableName);
			}
		}
		/// <summary>
		/// Deletes this instance.
		/// </summary>
		public override void Delete()
		{
			// Nothing happens for an empty instance. The row is deleted before the files. The two
			// catalogue images resolve against ProductGroupImagesPath and the two web images
			// against WebProductGroupImagesPath.
			if (!this.IsEmpty)
			{
				AppHost.Host.Current.DataQuerier.ExecuteNonQuery(string.Format(@"DELETE FROM [{0}] WHERE [ID]={1}",TableName,this.ID));
				#region Löschen der verknüpften Bilder
				DeleteImageFile(this.ImageSmallFilename);
				DeleteImageFile(this.ImageLargeFilename);
				DeleteWebImageFile(this.WebImageSmallFilename);
				DeleteWebImageFile(this.WebImageLargeFilename);
				#endregion
			}
		}
		#endregion

		#region PropertyHelperMethods
		public override string ToString()
		{
			return this.Title;
		}

		public string DescriptionShort
		{
			get
			{
				return this.DescriptionShortMl.GetString();
			}
		}

		
		public string DescriptionLong
		{
			get
			{
				return this.DescriptionLongMl.GetString();
			}
		}

		
		/// <summary>
		/// Not cached: each access asks DboManager again for this ID.
		/// </summary>
		public ArticleCategory[] DistinctArticleCategories
		{
			get
			{
				return AppHost.Host.Current.DboManager.GetDistinctArticleCategoriesByProductGroupID(this.ID);
				
			}
		}

		public string DisplayName
		{
			get
			{
				return this.DisplayNameMl.GetString();
			}
		}
		public string ColumnCaption
		{
			get
			{
				return this.ColumnCaptionMl.GetString();
			}
		}
		
		/// <summary>
		/// Falls back to Title when the current-language display name is null or empty. For
		/// example, a DisplayName of "" and a Title of "F12" give "F12".
		/// </summary>
		public string EffectiveDisplayName
		{
			get
			{
				string result = this.DisplayName;
				if (string.IsNullOrEmpty(result))
					result = this.Title;

				return result;
			}
		}

		/// <summary>
		/// An empty instance gives false. Otherwise the upper-cased Title is tested for a leading
		/// "F", so "f10" and "F10" both give true.
		/// </summary>
		public bool IsFGroup
		{
			get
			{
				if (this.IsEmpty)
					return false;
				return this.Title.ToUpper().StartsWith("F");
			}
		}

		/// <summary>
		/// Backed by _objectId, which Load reads from and Store writes to the ObjectID column.
		/// </summary>
		public string ObjectID
		{
			get
			{
				return this._objectId;
			}

			set
			{
				this._objectId = value;
			}
		}
		#endregion

		#region Object Related Datatypes
		#region ParentInstances
		/// <summary>
		/// The getter isn't cached and looks up ParentID on each call. Assigning null stores 0 as
		/// ParentID.
		/// </summary>
		public ProductGroup Parent
		{
			get
			{
				return AppHost.Host.Current.DboManager.GetProductGroupByID(this.ParentID);
			}

			set
			{
				if (value == null)
					this.ParentID = 0;
				else
					this.ParentID = value.ID;
			}
		}

		/// <summary>
		/// Cached after the first non-null lookup by ArticleTypeNumber. A null result is looked up
		/// again on the next access. Load and CopyFrom don't reset _articleType.
		/// </summary>
		public ArticleType ArticleType
		{
			get
			{
				if (this._articleType == null)
					this._articleType = AppHost.Host.Current.DboManager.GetArticleTypeByID(this.ArticleTypeNumber);
				return this._articleType;
			}
		}
		private ArticleType _articleType;
		#endregion
		#region ChildInstances
		/// <summary>
		/// Alle Kind-Produktgruppen
		/// </summary>
		public ProductGroup[] ChildProductGroups
		{
			// Lazily cached like ArticleType, holding children of every visibility type.
			get
			{
				if (this._childProductGroups == null)
					this._childProductGroups = AppHost.Host.Current.DboManager.GetProductGroupsByParentID(this.ID,DboManager.VisibleType.All);
				return this._childProductGroups;
			}
		}
		private ProductGroup[] _childProductGroups;

		/// <summary>
		/// Unlike the Vap variant, this is not cached: the procedure runs for this ID on each
		/// access. It returns null when no non-empty child comes back.
		/// </summary>
		public ProductGroup[] VisibleInternetChildProductGroups
		{
			get
			{
				// Leeres Result Set - Typed Result Set wg. Nullable Column nicht möglich
				DataTable dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable
				(
					string.Format(@"EXECUTE [GetProductGroupVisibleInternetChildProductGroups] 
					@ProductGroupID={0}",
						this.ID)
				);
				if (dataTable == null)
					return null;

				ArrayList productGroups = new ArrayList(dataTable.Rows.Count);
				foreach (DataRow row in dataTable.Rows)
				{
					ProductGroup productGroup = new ProductGroup();
					productGroup.Load(row);
					if (!productGroup.IsEmpty)
						productGroups.Add(productGroup);
				}

				if (productGroups.Count == 0)
					return null;
				else
					return (ProductGroup[])productGroups.ToArray(typeof(ProductGroup));
			}
		}
		/// <summary>
		/// Alle sichtbaren Kind-Produktgruppen
		/// </summary>
		public ProductGroup[] VisibleVapChildProductGroups
		{
			// Loaded once through DboManager with the Vap visibility filter.
			get
			{
				if (this._visibleVapChildProductGroups == null)
					this._visibleVapChildProductGroups = AppHost.Host.Current.DboManager.GetProductGroupsByParentID(this.ID,DboManager.VisibleType.Vap);
				return this._visibleVapChildProductGroups;
			}

			// Replaces the cached array; assigning null makes the next get query again.
			set
			{
				this._visibleVapChildProductGroups = value;
			}
		}
		private ProductGroup[] _visibleVapChildProductGroups;

		#endregion

		public int HighestArticleOrderPosition
		{
			get
			{
				// Returns 0 when the procedure yields null or DBNull; otherwise the value is
				// converted to int, so a result of 7 gives 7.
				object value = AppHost.Host.Current.DataQuerier.ExecuteValue(string.Format(@"EXECUTE [GetProductGroupHighestOrderPosition]
					@ProductGroupID={0}",this.ID));
				if (value == null || value == DBNull.Value)
					return 0;

				return Convert.ToInt32(value);
			}
		}

		/// <summary>
		/// Empty results give null. The non-empty files are sorted with ArrayList.Sort, which uses
		/// each element's IComparable implementation, so the order comes from DocumentationFile.
		/// </summary>
		public DocumentationFile[] DocumentationFiles
		{
			get
			{
				// Leeres Result Set - Typed Result Set wg. Nullable Column nicht möglich
				DataTable dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable(string.Format(@"EXECUTE [GetProductGroupDocumentationFiles] 
					@ProductGroupID={0}",this.ID));
				if (dataTable == null)
					return null;

				ArrayList files = new ArrayList(dataTable.Rows.Count);
				foreach (DataRow row in dataTable.Rows)
				{
					DocumentationFile file = new DocumentationFile();
					file.Load(row);
					if (!file.IsEmpty)
						files.Add(file);
				}

				if (files.Count == 0)
					return null;

				files.Sort();

				return (DocumentationFile[])files.ToArray(typeof(DocumentationFile));
			}
		}
		#endregion

		/// <summary>
		/// Only the two catalogue images are checked, not the web images. An empty file name never
		/// counts as missing. Each name is appended to ProductGroupImagesPath before the existence
		/// test.
		/// </summary>
		public bool AreReferencedImagesMissing
		{
			get
			{
				string fileName = AppHost.Host.Current.Settings.ProductGroupImagesPath + this.ImageSmallFilename;
				if (!string.IsNullOrEmpty(this.ImageSmallFilename) && !FileHelper.SafeFileExists(fileName))
					return true;

				fileName = AppHost.Host.Current.Settings.ProductGroupImagesPath + this.ImageLargeFilename;
				if (!string.IsNullOrEmpty(this.ImageLargeFilename) && !FileHelper.SafeFileExists(fileName))
					return true;

				return false;
			}
		}
		/// <summary>
		/// Appends one letter per enabled flag in the fixed order I, P, V. All three flags set
		/// gives "IPV"; none gives an empty string.
		/// </summary>
		public string VisibilityString
		{
			get
			{
				string result = ""; 
				if (this.IsVisibleInternet)
					result += "I";
				if (this.IsVisiblePrintedCatalogue)
					result += "P";
				if (this.IsVisibleVap)
					result += "V";
				return result;
			}
		}
		#endregion

		#region Public Property Ml Fields
		public LanguageStringCollection DisplayNameMl = new LanguageStringCollection(true);
		#endregion
		#region Public Property Fields
		public string  Title;
		/// <summary>
		/// Starts one past the highest OrderPosition in ProductGroups, so a new group sorts last.
		/// The query runs on every construction.
		/// </summary>
		public int OrderPosition = AppHost.Host.Current.DboManager.GetHighestOrderPosition(TableName) + 1;
		private string _objectId;
		/// <summary>
		/// The Parent setter stores 0 here when given null.
		/// </summary>
		public int     ParentID;
		public int     ArticleTypeNumber;
		public DateTime LastImportedAt;
		public LanguageStringCollection DescriptionShortMl = new LanguageStringCollection(true);
		public LanguageStringCollection DescriptionLongMl = new LanguageStringCollection(true);
		/// <summary>
		/// New groups start visible in all three channels until Load or CopyFrom overwrites the
		/// flags.
		/// </summary>
		public bool IsVisibleInternet = true;
		public bool IsVisiblePrintedCatalogue = true;
		public bool IsVisibleVap = true;
		public LanguageStringCollection ColumnCaptionMl = new LanguageStringCollection(true);
		public string ImageSmallFilename;
		public string ImageLargeFilename;
		public string WebImageSmallFilename;
		public string WebImageLargeFilename;
		#endregion
		#region Overloads
		/// <summary>
		/// The base load runs first. A null row then returns early, leaving the field initializers
		/// in place. Each language text column is its prefix plus the entry's DbFieldSuffix, for
		/// example "DisplayName" followed by the suffix.
		/// </summary>
		public override void Load(DataRow row)
		{
			base.Load(row);

			//Embedded Rows return null and cant be read ...
			if (row == null)
				return;

			// DB values are stored in empty manner if NULL
			// Fields that come with LINQ from DB as NULL will be empty also ...
			DBHelper.ReadField(out this._id, row["ID"]);
			DBHelper.ReadField(out this.Title, row["Title"]);
			DBHelper.ReadField(out this._objectId, row["ObjectID"]);
			DBHelper.ReadField(out this.ParentID, row["ParentID"]);
			DBHelper.ReadField(out this.OrderPosition, row["OrderPosition"]);
			DBHelper.ReadField(out this.ArticleTypeNumber, row["ArticleType"]);
			DBHelper.ReadField(out this.LastImportedAt, row["LastImportedAt"]);
			DBHelper.ReadField(out this.ImageSmallFilename, row["ImageSmallFilename"]);
			DBHelper.ReadField(out this.ImageLargeFilename, row["ImageLargeFilename"]);
			DBHelper.ReadField(out this.WebImageSmallFilename, row["WebImageSmallFilename"]);
			DBHelper.ReadField(out this.WebImageLargeFilename, row["WebImageLargeFilename"]);
			DBHelper.ReadField(out this.IsVisibleInternet, row["IsVisibleInternet"]);
			DBHelper.ReadField(out this.IsVisiblePrintedCatalogue, row["IsVisiblePrintedCatalogue"]);
			DBHelper.ReadField(out this.IsVisibleVap, row["IsVisibleVap"]);
			string field;
			foreach (LanguageString ls in DescriptionShortMl)
			{
				DBHelper.ReadField(out field, row["DescriptionShort" + ls.DbFieldSuffix]);
				ls.Text = field;
			}
			string field2;
			foreach (LanguageString ls2 in this.DescriptionLongMl)
			{
				DBHelper.ReadField(out field2, row["DescriptionLong" + ls2.DbFieldSuffix]);
				ls2.Text = field2;
			}
			string field3;
			foreach (LanguageString ls3 in DisplayNameMl)
			{
				DBHelper.ReadField(out field3, row["DisplayName" + ls3.DbFieldSuffix]);
				ls3.Text = field3;
			}
			string field4;
			foreach (LanguageString ls4 in this.ColumnCaptionMl)
			{
				DBHelper.ReadField(out field4, row["ColumnCaption" + ls4.DbFieldSuffix]);
				ls4.Text = field4;
			}
		}
		// This virtual method is triggered from DboBase
		protected override void Store(DataRow row)
		{
			base.Store(row);

			//Embedded Rows return null
			if (row == null)
				return;

			// The check happens before any column is written, so the exception leaves the row
			// unfilled. Empty instances skip it, and only a direct self-reference is detected.
			if (!this.IsEmpty && this.ParentID == this.ID)
				throw new ApplicationException(string.Format(@"Die Produktgruppe mit der Nummer {0} kann nicht sich selbst als übergeordnete Produktgruppe zugeordnet sein.", this.ID));

			row["Title"] = DBHelper.WriteField(this.Title);
			row["ObjectID"] = DBHelper.WriteField(this._objectId);
			row["ParentID"] = DBHelper.WriteField(this.ParentID);
			row["OrderPosition"] = DBHelper.WriteField(this.OrderPosition);
			row["ArticleType"] = DBHelper.WriteField(this.ArticleTypeNumber);
			row["LastImportedAt"] = DBHelper.WriteField(this.LastImportedAt);
			row["ImageSmallFilename"] = DBHelper.WriteField(this.ImageSmallFilename);
			row["ImageLargeFilename"] = DBHelper.WriteField(this.ImageLargeFilename);
			row["WebImageSmallFilename"] = DBHelper.WriteField(this.WebImageSmallFilename);
			row["WebImageLargeFilename"] = DBHelper.WriteField(this.WebImageLargeFilename);
			row["IsVisibleInternet"] = DBHelper.WriteField(this.IsVisibleInternet);
			row["IsVisiblePrintedCatalogue"] = DBHelper.WriteField(this.IsVisiblePrintedCatalogue);
			row["IsVisibleVap"] = DBHelper.WriteField(this.IsVisibleVap);
			// The four language loops must use the same prefixes as Load, or texts would be
			// written to columns that Load never reads back.
			foreach (LanguageString ls in DescriptionShortMl)
				row["DescriptionShort" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
			foreach (LanguageString ls in this.DescriptionLongMl)
				row["DescriptionLong" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
			foreach (LanguageString ls in DisplayNameMl)
				row["DisplayName" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
			foreach (LanguageString ls in this.ColumnCaptionMl)
				row["ColumnCaption" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
		}
		#endregion
		#region Private methods
		/// <summary>
		/// Löschen eine Bildes
		/// </summary>
		/// <param name="filename">Dateiname des zu löschenden Bildes</param>
		private static void DeleteImageFile(string filename)
		{
			// A filename that names an existing file is used as given. Otherwise, including null
			// or empty names, it is prefixed with ProductGroupImagesPath. A file is deleted only
			// when AllowDeleteImages is set.
			string fullFileName = filename;
			if (string.IsNullOrEmpty(fullFileName) || !FileHelper.SafeFileExists(fullFileName))
				fullFileName = string.Format(@"{0}{1}",AppHost.Host.Current.Settings.ProductGroupImagesPath,filename);
			//prüfen, ob in dboSettings das Löschen von Bildern erlaubt ist
			if (AppHost.Host.Current.Settings.AllowDeleteImages)
				FileHelper.SafeDeleteFile(fullFileName);
		}
		/// <summary>
		/// Löschen eine Web-Bildes
		/// </summary>
		/// <param name="filename">Dateiname des zu löschenden Bildes</param>
		private static void DeleteWebImageFile(string filename)
		{
			// Resolves the name the same way as DeleteImageFile, but against
			// WebProductGroupImagesPath.
			string fullFileName = filename;
			if (string.IsNullOrEmpty(fullFileName) || !FileHelper.SafeFileExists(fullFileName))
				fullFileName = string.Format(@"{0}{1}",AppHost.Host.Current.Settings.WebProductGroupImagesPath,filename);
			//prüfen, ob in dboSettings das Löschen von Bildern erlaubt ist
			if (AppHost.Host.Current.Settings.AllowDeleteImages)
				FileHelper.SafeDeleteFile(fullFileName);
		}
		#endregion

		#region ICloneable Member

		/// <summary>
		/// The constructor first queries the highest OrderPosition; CopyFrom then overwrites it
		/// with the source's value.
		/// </summary>
		public object Clone()
		{
			ProductGroup rc = new ProductGroup();
			rc.CopyFrom(this);
			return rc;
		}

		/// <summary>
		/// Fields are copied only when o is a ProductGroup; any other object gets just the base
		/// copy. Language collections are cloned so edits to the copy's texts leave the source
		/// alone. The cached _articleType and child arrays are not copied, so the copy loads them
		/// afresh.
		/// </summary>
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			// DB values are stored in empty manner if NULL
			// Fields that come with LINQ from DB as NULL will be empty also ...
			ProductGroup pos = o as ProductGroup;
			if (pos != null)
			{
				this._id = pos.ID;
				this.Title = pos.Title;
				this._objectId = pos._objectId;
				this.ParentID = pos.ParentID;
				this.OrderPosition = pos.OrderPosition;
				this.ArticleTypeNumber = pos.ArticleTypeNumber;
				this.LastImportedAt = pos.LastImportedAt;
				this.DescriptionShortMl = pos.DescriptionShortMl.Clone() as LanguageStringCollection;
				this.DescriptionLongMl = pos.DescriptionLongMl.Clone() as LanguageStringCollection;
				this.DisplayNameMl = pos.DisplayNameMl.Clone() as LanguageStringCollection;
				this.ColumnCaptionMl = pos.ColumnCaptionMl.Clone() as LanguageStringCollection;
				this.ImageSmallFilename = pos.ImageSmallFilename;
				this.ImageLargeFilename = pos.ImageLargeFilename;
				this.WebImageSmallFilename = pos.WebImageSmallFilename;
				this.WebImageLargeFilename = pos.WebImageLargeFilename;
				this.IsVisibleInternet = pos.IsVisibleInternet;
				this.IsVisiblePrintedCatalogue = pos.IsVisiblePrintedCatalogue;
				this.IsVisibleVap = pos.IsVisibleVap;
			}

		}

		#endregion

		#region IComparable Member

		/// <summary>
		/// Orders by OrderPosition, then by Title. For example, two groups at position 3 titled "B"
		/// and "A" put "A" first.
		/// </summary>
		public int CompareTo(object obj)
		{
			ProductGroup pg = obj as ProductGroup;
			if (this.OrderPosition == pg.OrderPosition)
				return this.Title.CompareTo(pg.Title);
			else
				return this.OrderPosition.CompareTo(pg.OrderPosition);
		}
		#endregion

	}
}
