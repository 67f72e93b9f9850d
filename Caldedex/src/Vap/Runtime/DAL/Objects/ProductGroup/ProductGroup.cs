/*
 * Maps one row of the ProductGroups table to an object. Load reads the plain columns and one
 * column per language for each multilingual field, and the protected Store writes them back. The
 * public Store opens an updater on the row with this ID and lets it write the key back into _id.
 * Navigation properties query DboManager or stored procedures; some keep the first result in a
 * field, while others query again on every access. A group with a positive GhostPointerToGroupID
 * points at another group, and Clone and CopyFrom copy the fields, giving the multilingual
 * collections their own copies.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.DAL.Managers;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.DAL.Objects.Documentation;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Common;

namespace Caldedex.Vap.Runtime.DAL.Objects.ProductGroup
{
	public class ProductGroup : DboBase,
																 ICloneable, IComparable
	{
		/// <summary>
		/// Title serves as the ToString text, the fallback for EffectiveDisplayName and the basis
		/// of IsFGroup.
		/// </summary>
		public string Title;

		#region db fields

		private string _objectId;
		public LanguageStringCollection DisplayNameMl;
		public int ParentID;
		public int OrderPosition;
		public int ArticleTypeNumber;
		public DateTime LastImportedAt;
		public LanguageStringCollection DescriptionShortMl;
		public LanguageStringCollection DescriptionLongMl;
		public string ImageSmallFilename;
		public string ImageLargeFilename;
		public LanguageStringCollection ColumnCaptionMl;

		private ProductGroup[] _childProductGroups;

		public string WebImageSmallFilename;
		public string WebImageLargeFilename;

		/// <summary>
		/// New groups start visible in all three places; each true flag adds one letter to
		/// VisibilityString.
		/// </summary>
		public bool IsVisibleInternet = true;
		public bool IsVisiblePrintedCatalogue = true;
		public bool IsVisibleVap = true;

		#endregion

		/// <summary>
		/// These fields cache lookups made on first access and are not refreshed when the IDs they
		/// came from change.
		/// </summary>
		private ProductGroup[] _visibleVapChildProductGroups;
		private ArticleType _articleType;
		private ProductGroup _ghostPointerToGroup;

		#region construction

		public ProductGroup(IVapHost appHost)
			: base(appHost)
		{
			// set stuff up

			this.OrderPosition = appHost.DboManager.GetHighestOrderPosition(TableName) + 1;

			DisplayNameMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
			DescriptionShortMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
			DescriptionLongMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
			ColumnCaptionMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
		}

		#endregion

		#region methods

		public override void Store()
		{
			using (IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
			{
				updater.Open("SELECT * FROM [ProductGroups] WHERE ID= @ID",
										 AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
				DataRow row = updater.CheckGetOrAddNewRow();
				Store(row);
				// _id is passed by reference, so the updater can change the object's ID as part of
				// the update.
				updater.Update(ref _id, TableName);
			}
		}

		public override void Delete()
		{
			// A group that DboBase reports as empty deletes nothing: no row and no image files.
			if (IsEmpty)
				return;

			// The row is deleted first; the four image deletes that follow remove files only when
			// AllowDeleteImages is set.
			AppHost.DataQuerier.ExecuteNonQuery($"DELETE FROM [{TableName}] WHERE [ID]={ID}");
			DeleteImageFile(ImageSmallFilename);
			DeleteImageFile(ImageLargeFilename);
			DeleteWebImageFile(WebImageSmallFilename);
			DeleteWebImageFile(WebImageLargeFilename);
		}

		public override string ToString()
		{
			return Title;
		}

		#endregion

		#region properties

		// you should use DisplayName instead
		public string DescriptionShort
		{
			// The text is read in DefaultLanguage, not the current user language; a null
			// collection gives null.
			get { return DescriptionShortMl?.GetString(AppHost.Settings.DefaultLanguage); }
		}

		// you should use DisplayName instead
		public string DescriptionLong
		{
			get { return DescriptionLongMl?.GetString(AppHost.Settings.DefaultLanguage); }
		}

		public ArticleCategory[] DistinctArticleCategories
		{
			get { return AppHost.DboManager.GetDistinctArticleCategoriesByProductGroupID(this.ID); }
		}

		public string DisplayName
		{
			get { return DisplayNameMl.GetString(AppHost.Settings.DefaultLanguage); }
		}

		public string ColumnCaption
		{
			get { return ColumnCaptionMl.GetString(AppHost.Settings.DefaultLanguage); }
		}

		public string EffectiveDisplayName
		{
			get
			{
				// An empty display name in the default language falls back to Title; for example,
				// "" with Title "F100" yields "F100".
				var s = DisplayName;
				if (string.IsNullOrEmpty(s))
					s = Title;
				return s;
			}
		}

		public bool IsFGroup
		{
			get
			{
				if (this.IsEmpty)
					return false;
				// The match ignores case, so both "f12" and "F12" count; an empty group is never
				// an F group.
				return Title.ToUpper().StartsWith("F");
			}
		}

		public ProductGroup Parent
		{
			// The getter queries on every read. The setter stores only the parent's ID, and null
			// makes this group top-level with ID 0.
			get { return AppHost.DboManager.GetProductGroupByID(this.ParentID); }
			set
			{
				if (value == null)
				{
					this.ParentID = 0;
					return;
				}
				this.ParentID = value.ID;
			}
		}

		public ArticleType ArticleType
		{
			// cache the getter call in order to speed up the article grid initialization.
			get
			{
				// The type is loaded once, so a later change to ArticleTypeNumber is not seen by
				// this property.
				if (_articleType == null)
					_articleType = AppHost.DboManager.GetArticleTypeByID(this.ArticleTypeNumber);
				return _articleType;
			}
		}

		public ProductGroup[] ChildProductGroups
		{
			// cache the getter call in order to speed up the article grid initialization.
			get
			{
				// All children are cached on first read; a null result is not cached and is
				// queried again next time.
				if (_childProductGroups == null)
					_childProductGroups = AppHost.DboManager.GetProductGroupsByParentID(ID, DboManager.VisibleType.All);
				return _childProductGroups;
			}
		}

		public ProductGroup[] VisibleVapChildProductGroups
		{
			// cache the getter call in order to speed up the article grid initialization.
			get
			{
				if (_visibleVapChildProductGroups == null)
					_visibleVapChildProductGroups = AppHost.DboManager.GetProductGroupsByParentID(ID,
					  DboManager.VisibleType.Vap);
				return _visibleVapChildProductGroups;
			}
			// Assigning null clears the cache, so the next read queries the Vap-visible children
			// again.
			set { _visibleVapChildProductGroups = value; }
		}

		public ProductGroup[] VisibleInternetChildProductGroups
		{
			get
			{

				// Unlike the Vap children, this list is queried from the stored procedure on every
				// access.
				DataTable groupTable = AppHost.DataQuerier.ExecuteTable($@"EXECUTE [GetProductGroupVisibleInternetChildProductGroups] 
					@ProductGroupID={ID}");
				if (groupTable == null)
					return null;
				var tempResultGroups = new ArrayList(groupTable.Rows.Count);
				foreach (DataRow row in groupTable.Rows)
				{
					var pg = new ProductGroup(AppHost);
					pg.Load(row);
					if (!pg.IsEmpty)
						tempResultGroups.Add(pg);
				}
				// Returns null both for no table and for no non-empty rows, never an empty array.
				if (tempResultGroups.Count == 0)
					return null;
				return (ProductGroup[])tempResultGroups.ToArray(typeof(ProductGroup));
			}
		}

		public string ObjectID
		{
			get { return _objectId; }
			set { _objectId = value; }
		}

		public int HighestArticleOrderPosition
		{
			get
			{
				object temp = AppHost.DataQuerier.ExecuteValue($@"EXECUTE [GetProductGroupHighestOrderPosition]
					@ProductGroupID={ID}");

				// A group with no articles gives null or DBNull from the procedure and reports 0.
				if (temp == null || temp == DBNull.Value)
					return 0;
				return Convert.ToInt32(temp);
			}
		}

		public DocumentationFile[] DocumentationFiles
		{
			get
			{
				DataTable groupTable = AppHost.DataQuerier.ExecuteTable($@"EXECUTE [GetProductGroupDocumentationFiles] 
					@ProductGroupID={ID}");
				if (groupTable == null)
					return null;
				var tempResultFiles = new ArrayList(groupTable.Rows.Count);
				foreach (DataRow row in groupTable.Rows)
				{
					var df = new DocumentationFile(AppHost);
					df.Load(row);
					if (!df.IsEmpty)
						tempResultFiles.Add(df);
				}
				if (tempResultFiles.Count == 0)
					return null;
				// The files are sorted by DocumentationFile's own comparison before the array is
				// built.
				tempResultFiles.Sort();
				return (DocumentationFile[])tempResultFiles.ToArray(typeof(DocumentationFile));
			}
		}

		/// <summary>
		/// Determines whether there are linked image files that are missing.
		/// </summary>
		public bool AreReferencedImagesMissing
		{
			get
			{
				// Only a non-empty filename is checked, and the small image is checked before the
				// large one.
				string filename = AppHost.Settings.ProductGroupImagesPath + this.ImageSmallFilename;
				if (!string.IsNullOrEmpty(this.ImageSmallFilename) && !FileHelper.SafeFileExists(filename))
					return true;

				filename = AppHost.Settings.ProductGroupImagesPath + this.ImageLargeFilename;
				if (!string.IsNullOrEmpty(this.ImageLargeFilename) && !FileHelper.SafeFileExists(filename))
					return true;

				return false;
			}
		}

		/// <summary>
		/// visibility in magnitude of the product group.
		/// Based on visibility field array.
		/// One product group or subproduct is visible, if its array states TRUE.
		/// Returned string provides infos on which catalog its' visibility is true.
		/// </summary>
		public string VisibilityString
		{
			get
			{
				// Flags are appended in the fixed order I, P, V: Internet and Vap visible with
				// printed hidden gives "IV", and all hidden gives "".
				string s = "";
				if (IsVisibleInternet)
					s += "I";
				if (IsVisiblePrintedCatalogue)
					s += "P";
				if (IsVisibleVap)
					s += "V";
				return s;
			}
		}

		public int GhostPointerToGroupID { get; set; }

		public ProductGroup GhostPointerToGroup
		{
			// The target group is looked up once and then kept; the setter stores only the
			// target's ID, with null giving 0.
			get { return _ghostPointerToGroup ?? (_ghostPointerToGroup = AppHost.DboManager.GetProductGroupByID(GhostPointerToGroupID)); }
			set { GhostPointerToGroupID = value?.ID ?? 0; }
		}

		/// <summary>
		/// Determines whether the ProductGroup is a Ghost Group.
		/// Ghost Groups only exist to point to Articles in another ProductGroup when logged on as 
		/// non-Caldedex Sales Representative.
		/// </summary>
		public bool IsGhostGroup
		{
			// Any positive pointer ID makes this a ghost group; 0 means a normal group.
			get { return GhostPointerToGroupID > 0; }
		}


		#endregion

		#region storing on/ loading off database

		public override void Load(DataRow row)
		{
			base.Load(row);
			// The base class loads first, even when the row is null.
			if (row == null)
				return;

			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out this.Title, row["Title"]);
			DBHelper.ReadField(out _objectId, row["ObjectID"]);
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
			GhostPointerToGroupID = Zeta.EnterpriseLibrary.Data.DBHelper.ReadFieldInteger(row["GhostPointerToGroupID"]);

			// Each language in the collection reads its own column, named from the prefix plus
			// that language's DbFieldSuffix, so the table needs one column per language.
			foreach (LanguageString str in this.DescriptionShortMl)
			{
				string v;
				DBHelper.ReadField(out v, row["DescriptionShort" + str.DbFieldSuffix]);
				str.Text = v;
			}
			foreach (LanguageString str in this.DescriptionLongMl)
			{
				string v;
				DBHelper.ReadField(out v, row["DescriptionLong" + str.DbFieldSuffix]);
				str.Text = v;
			}
			foreach (LanguageString str in this.DisplayNameMl)
			{
				string v;
				DBHelper.ReadField(out v, row["DisplayName" + str.DbFieldSuffix]);
				str.Text = v;
			}
			foreach (LanguageString str in this.ColumnCaptionMl)
			{
				string v;
				DBHelper.ReadField(out v, row["ColumnCaption" + str.DbFieldSuffix]);
				str.Text = v;
			}
		}

		protected override void Store(DataRow row)
		{
			base.Store(row);
			if (row == null)
				return;

			if (!this.IsEmpty)
			{
				// Only the direct case is checked: a group with ID 12 and ParentID 12 throws, and
				// an empty group skips the check.
				if (this.ParentID == this.ID)
					throw new ApplicationException($"Die Produktgruppe mit der Nummer {this.ID} kann nicht sich selbst als übergeordnete Produktgruppe zugeordnet sein.");
			}

			row["Title"] = DBHelper.WriteField(this.Title);
			row["ObjectID"] = DBHelper.WriteField(_objectId);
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

			// These columns mirror the per-language names used in Load.
			foreach (LanguageString str in this.DescriptionShortMl)
			{
				row["DescriptionShort" + str.DbFieldSuffix] = DBHelper.WriteField(str.Text);
			}

			foreach (LanguageString str in this.DescriptionLongMl)
			{
				row["DescriptionLong" + str.DbFieldSuffix] = DBHelper.WriteField(str.Text);
			}
			foreach (LanguageString str in this.DisplayNameMl)
			{
				row["DisplayName" + str.DbFieldSuffix] = DBHelper.WriteField(str.Text);
			}
			foreach (LanguageString str in this.ColumnCaptionMl)
			{
				row["ColumnCaption" + str.DbFieldSuffix] = DBHelper.WriteField(str.Text);
			}
		}

		static private string TableName => "ProductGroups";

		#endregion

		#region private helpers

		private void DeleteImageFile(string filename)
		{
			string s = filename;
			// An existing path is used as given; an empty or unresolvable name is taken as
			// relative to ProductGroupImagesPath.
			if (string.IsNullOrEmpty(s) || !FileHelper.SafeFileExists(s))
				s = AppHost.Settings.ProductGroupImagesPath + filename;

			if (AppHost.Settings.AllowDeleteImages)
				FileHelper.SafeDeleteFile(s, null);
		}

		private void DeleteWebImageFile(string filename)
		{
			string s = filename;
			// The same rule as DeleteImageFile, but relative names resolve against
			// WebProductGroupImagesPath.
			if (string.IsNullOrEmpty(s) || !FileHelper.SafeFileExists(s))
				s = AppHost.Settings.WebProductGroupImagesPath + filename;

			if (AppHost.Settings.AllowDeleteImages)
				FileHelper.SafeDeleteFile(s, null);
		}

		#endregion

		#region ICloneable and friends

		public object Clone()
		{
			// The constructor still queries the highest order position, but CopyFrom then
			// overwrites that value with the source's.
			var p = new ProductGroup(AppHost);
			p.CopyFrom(this);
			return p;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			var op = o as ProductGroup;
			if (op != null)
			{
				{
					// The ID is copied, so the clone refers to the same database row; only the
					// multilingual collections are cloned, and the cached lookups start empty.
					this._id = op.ID;
					this.Title = op.Title;
					this._objectId = op._objectId;
					this.ParentID = op.ParentID;
					this.OrderPosition = op.OrderPosition;
					this.ArticleTypeNumber = op.ArticleTypeNumber;
					this.LastImportedAt = op.LastImportedAt;
					this.DescriptionShortMl = op.DescriptionShortMl.Clone() as LanguageStringCollection;
					this.DescriptionLongMl = op.DescriptionLongMl.Clone() as LanguageStringCollection;
					this.DisplayNameMl = op.DisplayNameMl.Clone() as LanguageStringCollection;
					this.ColumnCaptionMl = op.ColumnCaptionMl.Clone() as LanguageStringCollection;
					this.ImageSmallFilename = op.ImageSmallFilename;
					this.ImageLargeFilename = op.ImageLargeFilename;
					this.WebImageSmallFilename = op.WebImageSmallFilename;
					this.WebImageLargeFilename = op.WebImageLargeFilename;
					this.IsVisibleInternet = op.IsVisibleInternet;
					this.IsVisiblePrintedCatalogue = op.IsVisiblePrintedCatalogue;
					this.IsVisibleVap = op.IsVisibleVap;
				}
			}
		}

		#endregion

		#region IComparable

		public int CompareTo(object obj)
		{
			var o = obj as ProductGroup;
			// Groups sort by OrderPosition, and ties fall back to a string comparison of Title.
			if (OrderPosition == o.OrderPosition)
			{
				return Title.CompareTo(o.Title);
			}
			return OrderPosition.CompareTo(o.OrderPosition);
		}

		#endregion

		/// <summary>
		/// Determines whether the articles in this group have the specified <paramref name="ashrea"/> 
		/// as the refridgerant ASHREA attribute value.
		/// </summary>
		/// <param name="ashrea">The ashrea value to search for.</param>
		/// <returns></returns>
		public bool HasAshrea(string ashrea)
		{
			// Each article is first replaced by its EffectiveGhostLinkedArticle, and the result is
			// true when any of its capacity entries has a refrigerant whose Ashrae equals the
			// argument; a null article list gives false.
			var articles = AppHost.DboManager.GetArticlesByProductGroupID(this.ID);
			if (articles != null)
			{
				return
					articles
					.Select(item => item.EffectiveGhostLinkedArticle)
					.Any(item => item.VapCapacityData.Any(d => d.VapRefrigerant.Ashrae == ashrea));
			}
			return false;
		}
	}
}
