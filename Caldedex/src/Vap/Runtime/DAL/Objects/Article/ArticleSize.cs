using System.Data;
using System.Diagnostics;

using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.DAL.Objects.ProductGroup;
using Zeta.EnterpriseLibrary.Data;

namespace Caldedex.Vap.Runtime.DAL.Objects.Article
{
    /// <summary>
    /// The article size
    /// </summary>
    [DebuggerDisplay("Size = {Size}")]
    public class ArticleSize : DboBase
    {
        #region Private attributes
        /// <summary>
        /// The product group ID
        /// </summary>
        private int _productGroupID;

        /// <summary>
        /// The article category ID
        /// </summary>
        private int _articleCategoryID;

        /// <summary>
        /// The product group
        /// </summary>
        private ProductGroup.ProductGroup _productGroup;

        /// <summary>
        /// The predecessor sizes
        /// </summary>
        private ArticleSize[] _predecessorSizes;

        /// <summary>
        /// The article size revision
        /// </summary>
        private ArticleSizeRevision _articleSizeRevision;
        #endregion

        #region Initialisation
        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleSize" /> class.
        /// </summary>
        /// <param name="appHost">The application host.</param>
        public ArticleSize(IVapHost appHost) : base(appHost)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        public string Size { get; set; }

        /// <summary>
        /// Gets or sets the product group ID.
        /// </summary>
        /// <value>
        /// The product group ID.
        /// </value>
        public int ProductGroupID
        {
            get { return _productGroupID; }
            set { _productGroupID = value; }
        }

        /// <summary>
        /// Gets the product group.
        /// </summary>
        /// <value>
        /// The product group.
        /// </value>
        public ProductGroup.ProductGroup ProductGroup
        {
            // Loaded from the DboManager on first read and cached in the field. A lookup that
            // returns null is not cached, so every later read repeats the lookup. Changing
            // ProductGroupID afterwards does not clear the cached group, so the old group is still
            // returned.
            get { return _productGroup ?? (_productGroup = AppHost.DboManager.GetProductGroupByID(ProductGroupID)); }
        }

        /// <summary>
        /// Gets or sets the article category ID.
        /// </summary>
        /// <value>
        /// The article category ID.
        /// </value>
        public int ArticleCategoryID
        {
            get { return _articleCategoryID; }
            set { _articleCategoryID = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has predecessor sizes.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has predecessor sizes; otherwise, <c>false</c>.
        /// </value>
        public bool HasPredecessorSizes
        {
            // A null lookup result and an empty array both count as no predecessors. Reading this
            // property runs the PredecessorSizes lookup if it has not run yet.
            get { return PredecessorSizes != null && PredecessorSizes.Length > 0; }
        }

        /// <summary>
        /// Gets the predecessor sizes.
        /// </summary>
        /// <value>
        /// The predecessor sizes.
        /// </value>
        public ArticleSize[] PredecessorSizes
        {
            // The lookup takes this instance and ProductGroupID as they are at first read, and the
            // result is cached from then on. The field stays null only while the lookup keeps
            // returning null, and each read then repeats it.
            get { return _predecessorSizes ?? (_predecessorSizes = AppHost.DboManager.GetPredecessorSizes(this, ProductGroupID)); }
        }

        /// <summary>
        /// Gets the revision.
        /// </summary>
        /// <value>
        /// The revision.
        /// </value>
        public ArticleSizeRevision Revision
        {
            // Cached after the first non-null result. When no revision exists the field stays
            // null, so HasRevision and every later read go back to the DboManager each time.
            get { return _articleSizeRevision ?? (_articleSizeRevision = AppHost.DboManager.GetArticleSizeRevisionBySize(this)); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has revision.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has revision; otherwise, <c>false</c>.
        /// </value>
        public bool HasRevision
        {
            // Reading this property runs the revision lookup, so it costs the same as reading
            // Revision.
            get { return Revision != null; }
        }
        #endregion

        #region Wellknown
        /// <summary>
        /// Wellknown sizes
        /// </summary>
        public struct Wellknown
        {
            /// <summary>
            /// HG44e size
            /// </summary>
            public static string HG44e = "HG44e";
            /// <summary>
            /// HG6 size
            /// </summary>
            public static string HG6 = "HG6";
            /// <summary>
            /// HG7 size
            /// </summary>
            public static string HG7 = "HG7";
            /// <summary>
            /// HG8 size
            /// </summary>
            public static string HG8 = "HG8";
            /// <summary>
            /// HG88e size
            /// </summary>
            public static string HG88e = "HG88e";
            /// <summary>
            /// F18 size
            /// </summary>
            public static string F18 = "F18";
            /// <summary>
            /// The SFD18 size
            /// </summary>
            public static string SFD18 = "SFD18";
            /// <summary>
            /// The FDK18 size
            /// </summary>
            public static string FDK18 = "FDK18";
            /// <summary>
            /// The HRX40 size
            /// </summary>
            public static string HRX40 = "HRX40";
            /// <summary>
            /// The HRX60 size
            /// </summary>
            public static string HRX60 = "HRX60";
            /// <summary>
            /// The HGX34 size
            /// </summary>
            public static string HGX34 = "HGX34";
            /// <summary>
            /// The HGX46 size
            /// </summary>
            public static string HGX46 = "HGX46";

        }
        #endregion

        #region DBO-Loader
        /// <summary>
        /// Load all data of this object from data row
        /// </summary>
        /// <param name="row">Data row</param>
        public override void Load(DataRow row)
        {
            // The base class reads its own columns first, and the fields of this class are filled
            // in after it.
            base.Load(row);

            // The row must have the Size, ProductGroupID and ArticleCategoryID columns. A missing
            // column makes the DataRow indexer throw before any later field is assigned.
            Size = DBHelper.ReadFieldString(row["Size"]);
            // Written straight into the backing fields rather than through the setters, so
            // anything added to the setters later is not run while loading. The cached product
            // group and predecessor sizes are not cleared here either, so values fetched before a
            // reload are kept.
            DBHelper.ReadField(out _productGroupID, row["ProductGroupID"]);
            DBHelper.ReadField(out _articleCategoryID, row["ArticleCategoryID"]);
        }
        #endregion
    }
}
