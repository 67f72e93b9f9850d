using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Collections;
using Zeta.EnterpriseLibrary;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Logging;
using Caldedex.Runtime.Data;
using Caldedex.Vap.Runtime.Data;
using Caldedex.Vap.Runtime.DataLayer.Vap;
using Caldedex.Runtime.DataLayer.TechnicalData;
using Caldedex.Vap.Runtime.Helper;
using Caldedex.Vap.Runtime.Base;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Caldedex.Runtime.DataLayer.Documentation;
using Caldedex.Runtime.DataLayer.Misc;
using Caldedex.Runtime.DataLayer.Compressor;
using Caldedex.Runtime.DataLayer.Vap;


namespace Caldedex.Runtime.DataLayer.Article
{
	/// <summary>
	/// This class provides data access for stored database procedures operating on Article.
	/// </summary>
	[Serializable]
	public class Article : DboBase, ICloneable, IComparable

	{
		/// <summary>
		/// Simple constructor.
		/// </summary>
		public Article ()
		{
		}


		#region VapMotor adjustment handling

		/// <summary>
		/// Recalculates the motor power data from current VAP motor in <see cref="Article.VapMotors"/>.
		/// </summary>
		public void RecalcMotorPowerFromVapMotor ()
		{
			// Only sets a flag, which CopyFrom carries over to copies; no recalculation runs in
			// this method.
			MustRecalcMotorPowerFromVapMotor = true;
		}

		#endregion


		/// <summary>
		/// Gets a <see cref="TechnicalDataValue"/> object with a specific <see cref="TechnicalDataDescription"/> for the loaded article.
		/// </summary>
		/// <param name="desc">A <see cref="TechnicalDataDescription"/> object describing the data to be retrieved.</param>
		/// <returns>A <see cref="TechnicalDataValue"/> object with data exactly matching specifier or <b>null</b>.</returns>
		public TechnicalDataValue GetTechnicalDataValueByTechnicalDataDescription (TechnicalDataDescription desc)
		{
			return TechnicalDataValue.GetArticleTechnicalDataValueWithDescription (this, desc.ID);
		}




		#region Technical data value lookup functions

		/// <summary>
		/// Recalculates calculated fields in technical data values.
		/// </summary>
		public void RecalcCalculatedTechnicalDataValues ()
		{
			TechnicalDataValue[] values = AppHost.Host.Current.DboManager.GetTechnicalDataValuesByArticleID (ID);
			// A null result means there are no values, and nothing is recalculated.
			if (values != null)
				foreach (TechnicalDataValue tdv in values)
					tdv.RecalcCalculatedFields ();
		}

		#endregion


		#region Linked objects handling functions

		/// <summary>
		/// This collection stores all the objects received by the <see cref="AddLinkedVapMotor"/> functions.
		/// </summary>
		private ArrayList ToAddLinkedVapMotors;
		private ArrayList ToAddLinkedVapCertifications;
		private ArrayList ToAddLinkedVapFootnotes;
		private ArrayList ToAddLinkedVapAirCooledCondensers;
		private ArrayList ToRemoveLinkedVapCertifications;
		private ArrayList ToRemoveLinkedVapFootnotes;
		private ArrayList ToRemoveLinkedVapMotors;
		/// <summary>
		/// Queued link changes stay in these lists as IDs only and reach the database in
		/// SaveLinkedItems; an ID held in both an add list and a remove list is inserted first and
		/// then deleted again by that method.
		/// </summary>
		private ArrayList ToRemoveLinkedVapAirCooledCondensers;
		private bool MustRecalcMotorPowerFromVapMotor = false;
		private VapRefrigerant refrigerantForStoringCertificates = null;
		private VapRefrigerant refrigerantForStoringFootnotes = null;

		private Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup _productGroup;
		private VapMotor[] _vapMotors;
		private VapCapacityDataCollection _vapCapacityData;
		private InterfaceValue[] _interfaceValues;
		private ShipmentVolume[] _shipmentVolumes;
		private Accessory[] _accessories;
		private TechnicalDataValue[] _technicalDataValues;

		/// <summary>
		/// Adds the passed VapMotor to queue of relations to be stored.
		/// </summary>
		/// <param name="vapMotor">The VapMotor to add.</param>

		public void AddLinkedVapMotor (VapMotor vapMotor)
		{
			if (ToAddLinkedVapMotors == null)
				ToAddLinkedVapMotors = new ArrayList ();
			ToAddLinkedVapMotors.Add (vapMotor.ID);
		}

		/// <summary>
		/// Adds the passed VapCertification to queue of relations to be stored.
		/// </summary>
		/// <param name="vapCertification">The VapCertification to add.</param>
		public void AddLinkedVapCertification (CertificationType vapCertification)
		{
			if (ToAddLinkedVapCertifications == null)
				ToAddLinkedVapCertifications = new ArrayList ();
			ToAddLinkedVapCertifications.Add (vapCertification.ID);
		}

		/// <summary>
		/// Adds the passed VapFootnote to queue of relations to be stored.
		/// </summary>
		/// <param name="vapFootnote">The vapFootnote to add.</param>
		public void AddLinkedVapFootnote (LegendText vapFootnote)
		{
			if (ToAddLinkedVapFootnotes == null)
				ToAddLinkedVapFootnotes = new ArrayList ();
			ToAddLinkedVapFootnotes.Add (vapFootnote.ID);
		}

		/// <summary>
		/// Adds the passed <see cref="VapAirCooledCondenser"/> object to the queue of relations to be stored upon this article's Store method invocation.
		/// </summary>
		/// <param name="vapAcc">The <see cref="VapAirCooledCondenser"/> object to add.</param>
		public void AddLinkedVapAirCooledCondenser (VapAirCooledCondenser vapAcc)
		{
			if (ToAddLinkedVapAirCooledCondensers == null)
				ToAddLinkedVapAirCooledCondensers = new ArrayList ();
			ToAddLinkedVapAirCooledCondensers.Add (vapAcc.ID);
		}

		/// <summary>
		/// Removes the passed VapMotor from database upon Store's invocation.
		/// </summary>
		/// <param name="vapMotor">The VapMotor to remove.</param>
		/// <remarks>
		/// <para>Linked relations removed by this function will be removed when the article is stored.</para>
		/// <para>This method provides local caching of relations and is concerned for bulk delete operations.</para>
		/// </remarks>
		public void RemoveLinkedVapMotor (VapMotor vapMotor)
		{
			if (ToRemoveLinkedVapMotors == null)
				ToRemoveLinkedVapMotors = new ArrayList ();
			ToRemoveLinkedVapMotors.Add (vapMotor.ID);
		}

		/// <summary>
		/// Removes the passed VapCertification from database upon Store's invocation.
		/// </summary>
		/// <param name="vapCertification">The VapCertification to remove.</param>
		/// <remarks>
		/// <para>Linked relations removed by this function will be removed when the article is stored.</para>
		/// <para>This method provides local caching of relations and is concerned for bulk delete operations.</para>
		/// </remarks>
		public void RemoveLinkedVapCertification (CertificationType vapCertification)
		{
			if (ToRemoveLinkedVapCertifications == null)
				ToRemoveLinkedVapCertifications = new ArrayList ();
			ToRemoveLinkedVapCertifications.Add (vapCertification.ID);
		}

		/// <summary>
		/// Removes the passed VapFootnote from database upon Store's invocation.
		/// </summary>
		/// <param name="vapFootnote">The VapFootnote to remove.</param>
		/// <remarks>
		/// <para>Linked relations removed by this function will be removed when the article is stored.</para>
		/// <para>This method provides local caching of relations and is concerned for bulk delete operations.</para>
		/// </remarks>
		public void RemoveLinkedVapFootnote (LegendText vapFootnote)
		{
			if (ToRemoveLinkedVapFootnotes == null)
				ToRemoveLinkedVapFootnotes = new ArrayList ();
			ToRemoveLinkedVapFootnotes.Add (vapFootnote.ID);
		}


		/// <summary>
		/// Removes the passed <see cref="VapAirCooledCondenser"/> object from storage.
		/// </summary>
		/// <param name="vapAcc">The <see cref="VapAirCooledCondenser"/> object to remove.</param>
		/// <remarks>
		/// <para>Linked relations removed by this function will be removed when the article is stored.</para>
		/// <para>This method provides local caching of relations and is concerned for bulk delete operations.</para>
		/// </remarks>
		public void RemoveLinkedVapAirCooledCondenser (VapAirCooledCondenser vapAcc)
		{
			if (ToRemoveLinkedVapAirCooledCondensers == null)
				ToRemoveLinkedVapAirCooledCondensers = new ArrayList ();
			ToRemoveLinkedVapAirCooledCondensers.Add (vapAcc.ID);
		}

		#endregion


		#region Copy functions

		public void CopyShipmentVolumesFrom (Article article)
		{
			ShipmentVolume.CopyFromArticleToArticle (article, this);
		}

		public void CopyTechnicalDataValuesFrom (Article article)
		{
			TechnicalDataValue.CopyFromArticleToArticle (article, this);
		}

		public void CopyAccessoriesFrom (Article article)
		{
			Accessory.CopyFromArticleToArticle (article, this);
		}

		#endregion


		/// <summary>
		/// Returns string value.
		/// </summary>
		/// <returns>.</returns>
		public override string ToString () 
		{
			return $"{Description1} ({PartNumber})";
		}


		/// <summary>
		/// Deletes a TechnicalDataValue associated with this Article with the TechnicalDataDescription specified.
		/// </summary>
		/// <param name="tdd">The TechnicalDataDescription descriptor used.</param>
		public void DeleteTechnicalDataValueWithTechnicalDataDescription (TechnicalDataDescription tdd) 
		{
			AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
				$@"EXECUTE [DeleteTechnicalDataValueWithTechnicalDataDescription]
					@ArticleID={ID},
					@TechnicalDataDescriptionID={tdd.ID}");
		}

		/// <summary>
		/// Retrieves the first row for TechnicalDataValue associated with this Article and with said TechnicalDataDescription.
		/// </summary>
		/// <param name="tdd">The TechnicalDataDescription descriptor used.</param>
		/// <returns>One TechnicalDataValue object or <b>null</b>.</returns>
		/// <remarks>
		/// This function is preferred for its speed. Sort order not respected.
		/// </remarks>
		public TechnicalDataValue GetTechnicalDataValueWithTechnicalDataDescription (TechnicalDataDescription tdd) 
		{
			var row = AppHost.Host.Current.DataQuerier.ExecuteRow(
				$@"EXECUTE [GetTechnicalDataValueWithTechnicalDataDescription]
					@ArticleID={ID},
					@TechnicalDataDescriptionID={tdd.ID}");

			if (row == null)
				return null;

			var result = new TechnicalDataValue();
			result.Load(row);
			// An unloadable row gives an empty object, which is returned as null, the same as no
			// row at all.
			return result.IsEmpty ? null : result;
		}


		/// <summary>
		/// Retrieves the first row for InterfaceValue associated with this Article and with said InterfaceType.
		/// </summary>
		/// <param name="tdd">The InterfaceType descriptor used.</param>
		/// <returns>One InterfaceValue object or <b>null</b>.</returns>
		/// <remarks>
		/// This function is preferred for its speed. Sort order not respected.
		/// </remarks>
		public InterfaceValue GetInterfaceValueWithInterfaceTypeID (int tdd) 
		{
			var row = AppHost.Host.Current.DataQuerier.ExecuteRow(
				$@"EXECUTE [GetInterfaceValueWithInterfaceDescription]
					@ArticleID={ID},
					@InterfaceTypeID={tdd}");

			if (row == null)
				return null;

			var result = new InterfaceValue();
			result.Load(row);
			return result.IsEmpty ? null : result;
		}

		/// <summary>
		/// Retrieves the first row for ShipmentVolume associated with this Article and with said shipment text block.
		/// </summary>
		/// <param name="tdd">The shipment text block ID used.</param>
		/// <returns>One ShipmentVolume object or <b>null</b>.</returns>
		/// <remarks>
		/// This function is preferred for its speed. Sort order not respected.
		/// </remarks>
		public ShipmentVolume GetShipmentVolumeWithShipmentTextBlock (int tdd) 
		{
			var row = AppHost.Host.Current.DataQuerier.ExecuteRow(
				$@"EXECUTE [GetShipmentVolumeWithShipmentTextBlock]
					@ArticleID={ID},
					@ShipmentVolumeTextBlockID={tdd}");

			if (row == null)
				return null;

			var result = new ShipmentVolume();
			result.Load(row);
			return result.IsEmpty ? null : result;
		}

		/// <summary>
		/// Retrieves the first row for Accessory associated with this Article and with said accessory text block.
		/// </summary>
		/// <param name="tdd">The accessory text block ID used.</param>
		/// <returns>One Accessory object or <b>null</b>.</returns>
		/// <remarks>
		/// This function is preferred for its speed. Sort order not respected.
		/// </remarks>
		public Accessory GetAccessoryTextWithAccessoryTextBlock (int tdd) 
		{
			var row = AppHost.Host.Current.DataQuerier.ExecuteRow(
				$@"EXECUTE [GetAccessoryTextWithAccessoryTextBlock]
					@ArticleID={ID},
					@AccessoryTextBlockID={tdd}");

			if (row == null)
				return null;

			var result = new Accessory();
			result.Load(row);
			return result.IsEmpty ? null : result;
		}


		#region Business properties and methods

		/// <summary>
		/// Gets or sets the image filename.
		/// </summary>
		/// <value>Image filename.</value>
		public string ImageFilename {
			set {
				((Logger) LogCentral.Current).LogWarn (
					$"About to set image file name for article '{this}' from '{_imageFilename ?? string.Empty}' to '{value ?? string.Empty}'.");
				_imageFilename = value;
			}
			get {
				return _imageFilename;
			}
		}

		/// <summary>
		/// Deletes the current object from the database.
		/// </summary>
		public override void Delete ()
		{
			// An empty, never-saved article is not deleted; link rows and ghost articles are left
			// unchanged.
			if (false == IsEmpty)
				AppHost.Host.Current.DataQuerier.ExecuteNonQuery (
					$"DELETE FROM [{TableName}] WHERE [ID]={ID}");
		}


		/// <summary>
		/// Updates ghost linked articles.
		/// </summary>
		private void UpdateGhostLinkedArticles ()
		{
			// Each access to GhostLinkedArticles runs a query and returns null when no ghost rows
			// exist, hence the null guard.
			Article[] ghostArticles = GhostLinkedArticles;

			if (ghostArticles == null)
				return;

			foreach (Article ghostArticle in ghostArticles)
				DoUpdateGhostLinkedArticle (ghostArticle);
		}


		/// <summary>
		/// Updates the actual ghost article database table.
		/// </summary>
		/// <param name="articleToUpdate">Article to update.</param>
		private void DoUpdateGhostLinkedArticle (Article articleToUpdate)
		{
			// PROPERTIES MUST NOT BE COPIED
			int oldId = articleToUpdate.ID;
			int oldOrderPosition = articleToUpdate.OrderPosition;
			int oldProductGroupId = articleToUpdate.ProductGroupID;
			int oldGhostPointerToArticleId = articleToUpdate.GhostPointerToArticleID;

			// CopyFrom also copies the pending link queues and refrigerants, so Store on the ghost
			// applies this article's queued link changes to the ghost as well.
			articleToUpdate.CopyFrom (this);

			// Restoring the old ID makes Store update the ghost's own row instead of the row of
			// the article being copied.
			articleToUpdate._id = oldId;
			articleToUpdate.OrderPosition = oldOrderPosition;
			articleToUpdate.ProductGroupID = oldProductGroupId;
			articleToUpdate.GhostPointerToArticleID = oldGhostPointerToArticleId;
			articleToUpdate.Store ();
		}


		/// <summary>
		/// Sets the Refrigerant to which all additions to the certification collection are considered bond.
		/// </summary>
		/// <value>A Refrigerant object</value>
		public VapRefrigerant RefrigerantForStoringCertificates {
			set {
				refrigerantForStoringCertificates = value;
			}
		}

		/// <summary>
		/// Sets the Refrigerant to which all additions to the footnote collection are considered bond.
		/// </summary>
		/// <value>A Refrigerant object</value>
		public VapRefrigerant RefrigerantForStoringFootnotes {
			set {
				refrigerantForStoringFootnotes = value;
			}
		}

		/// <summary>
		/// Gets a sorted array of <see cref="Article"/>s, all of which point to this instance. (Ghost-articles).
		/// </summary>
		/// <value>An array of Articles objects or null.</value>
		public Article[] GhostLinkedArticles {
			get {
				var ghostArticlesTable = AppHost.Host.Current.DataQuerier.ExecuteTable("GetArticlesThatGhostLinkToArticle", 
					AppHost.Host.Current.DataQuerier.CreateParameterCollection(new System.Data.Common.DbParameter[] { 

						((IAdoNetParameterCreator) AppHost.Host.Current.DataQuerier).CreateParameter ("@ArticleID", ID)
					}));

				// Empty rows are dropped, and the remaining ghosts are sorted by CompareTo; null
				// means no ghosts, never an empty array.
				if (ghostArticlesTable == null)
					return null;

				var result = new System.Collections.Generic.List<Article> (ghostArticlesTable.Rows.Count);

				foreach (DataRow row in ghostArticlesTable.Rows) {
					var article = new Article ();
					article.Load (row);
					if (!article.IsEmpty)
						result.Add (article);
				}

				if (result.Count > 0) {
					result.Sort ();
					return result.ToArray ();
				}

				return null;
			}
		}

		/// <summary>
		/// Does this article have a base article?
		/// </summary>
		/// <value>
		/// <b>true</b> if we have a base article.
		/// </value>
		public bool HasBaseArticle {
			get {
				return BaseArticleID > 0;
			}
		}

		/// <summary>
		/// Does this article have a satellite article?
		/// </summary>
		/// <value>
		/// <b>true</b> if we have a satellite article.
		/// </value>
		public bool HasSatelliteArticle {
			get {
				return SatelliteArticleID > 0;
			}
		}

		/// <summary>
		/// Does this article have VAP data associated?
		/// </summary>
		/// <value>
		/// <b>true</b> if we HaveVapData
		/// </value>
		public bool HasVapDataAssociated {
			get {
				// This returns true when the base article is missing or empty, and false only when
				// a real base article exists; with the flag off it is always true.
				if (UseBaseArticleVapData) {
					var baseArticle = BaseArticle;
					return baseArticle == null || baseArticle.IsEmpty;
				}
				return true;
			}
		}

		/// <summary>
		/// Gets or sets the ProductGroup object this item is associated with.
		/// </summary>
		/// <value>A ProductGroup object.</value>
		public Caldedex.Runtime.DataLayer.ProductGroup.ProductGroup ProductGroup {
			// The cached group is cleared by the setter but not when the ProductGroupID field
			// changes directly, so later reads can then return the previous group.
			get {
				if (_productGroup == null)
					_productGroup = AppHost.Host.Current.DboManager.GetProductGroupByID (ProductGroupID);
				return _productGroup;
			}
			set {
				_productGroup = null;
				if (value == null)
					ProductGroupID = 0;
				else
					ProductGroupID = value.ID;
			}
		}

		public string EffectiveDisplayName
		{
			get { return Description1; }
		}

		/// <summary>
		/// Gets the ArticleCategory.
		/// </summary>
		public ArticleCategory ArticleCategory
		{
			get { return AppHost.Host.Current.DboManager.GetArticleCategoryByID (ArticleCategoryID); }
		}

		/// <summary>
		/// Gets whether this article is within the default article category.
		/// </summary>
		public bool IsInDefaultArticleCategory
		{
			get
			{
				var articleCategory = AppHost.Host.Current.DboManager.GetArticleCategoryByID (ArticleCategoryID);
				// A missing or empty category counts as the default category.
				if (articleCategory == null || articleCategory.IsEmpty)
					return true;
				return articleCategory.IsDefaultCategory;
			}
		}

		/// <summary>
		/// Gets whether this article has an XX somewhere in it's name.
		/// </summary>
		/// <value>
		/// <b>true</b> if this article is deemed as X-Article.
		/// </value>
		public bool IsXArticle {
			get {
				if (IsEmpty)
					return false;

				// Tests the X'ed name rather than Description1, so a suffix of "X" makes a prefix
				// ending in "x", such as "Fx", count as containing "xx".
				string dX = Description1X.ToLower ();

				if (dX.IndexOf ("xx") >= 0)
					return true;

				return false;
			}
		}

		/// <summary>
		/// Gets whether this article is an S-Article.
		/// </summary>
		/// <value>
		/// <b>true</b> if we are an S-Article.
		/// </value>
		public bool IsSArticle {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().EndsWith ("S");
			}
		}

		/// <summary>
		/// Gets the X'ed variant of this article's name.
		/// </summary>
		/// <value>
		/// A string containing the X'ed article's name.
		/// </value>
		public string Description1X {
			get {
				// Splits a name into a letter/hyphen prefix, the first digit run and the rest; for
				// example "HG34P" gives "HG", "34" and "P".
				var regex = new System.Text.RegularExpressions.Regex ("^([a-zA-Z-]+)([\\d]+)(.*)$");
				// Description1 must be non-null here; Regex.Match throws ArgumentNullException on
				// null input.
				var match = regex.Match (Description1);

				// The suffix is inserted after the prefix only when the prefix does not already
				// end with it, so applying it twice has no further effect; with suffix "X",
				// "HG34P" becomes "HGX34P".
				if (regex.IsMatch (Description1) &&
					 !match.Groups [1].Value.EndsWith (AppHost.Host.Current.Settings.TitleSuffix))
					return 
						match.Groups [1] + AppHost.Host.Current.Settings.TitleSuffix +
						match.Groups [2] +
						match.Groups [3];

				return Description1;
			}
		}

		/// <summary>
		/// Gets an array of <see cref="LegendText"/> footnotes.
		/// </summary>
		/// <returns>An array of <see cref="LegendText"/> objects or <b>null</b>.</returns>
		public LegendText[] GetFootnoteTypes (VapRefrigerant r)
		{
			// The refrigerant argument is not used; every footnote is returned regardless of r.
			var footnotesTable = AppHost.Host.Current.DataQuerier.ExecuteTable ($"EXECUTE [GetFootnotes]");

			if (footnotesTable == null) return null;

			var footnotes = new ArrayList();

			foreach (DataRow row in footnotesTable.Rows)
			{
				var footnote = new LegendText ();
				footnote.Load (row);
				if (!footnote.IsEmpty)
					footnotes.Add (footnote);
			}

			if (footnotes.Count <= 0) return null;
			
			return (LegendText[])(footnotes.ToArray (typeof (LegendText)));
		}

		/// <summary>
		/// Gets a <see cref="Caldedex.Vap.Runtime.Data.VapCapacityDataCollection"/> object containing potential capacity data.
		/// </summary>
		public VapCapacityDataCollection VapCapacityData {
			get {
				// With UseBaseArticleVapData set, the base article's data is returned and nothing
				// is cached here; this throws if BaseArticleID does not resolve to an article.
				if (UseBaseArticleVapData)
					return BaseArticle.VapCapacityData;

				if (_vapCapacityData == null)
					_vapCapacityData = new VapCapacityDataCollection (AppHost.Host.Current.DboManager.GetVapCapacityDataByArticleID (ID));

				return _vapCapacityData;
			}
		}

		/// <summary>
		/// Gets a <see cref="VapMotor"/> array.
		/// </summary>
		public VapMotor[] VapMotors {
			get {
				// Same delegation as VapCapacityData: results come from the base article and are
				// not cached on this instance.
				if (UseBaseArticleVapData)
					return BaseArticle.VapMotors;

				// A null result from the manager is not cached, so an article without motors
				// queries again on every access.
				if (_vapMotors == null)
					_vapMotors = AppHost.Host.Current.DboManager.GetVapMotorsByArticleID (ID);

				return _vapMotors;
			}
		}

		/// <summary>
		/// Gets a <see cref="Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData"/> array.
		/// </summary>
		public Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData[] VapCapacityDataByRange (VapCapacityDataRange range) {
			if (range == null)
				return null;

			var table = AppHost.Host.Current.DataQuerier.ExecuteTable(
				$@"EXECUTE [GetArticleVapCapacityDataByRange] 
					@ArticleID={ID}, @RangeID={range.ID}");

			if (table == null) return null;

			var data = new ArrayList(table.Rows.Count);

			foreach (DataRow row in table.Rows)
			{
				var result = new Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData();
				result.Load(row);
				if (!result.IsEmpty)
					data.Add (result);
			}

			if (data.Count <= 0) return null;

			return (Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData[])(data.ToArray (typeof (Caldedex.Vap.Runtime.DataLayer.Vap.VapCapacityData)));
		}

		/// <summary>
		/// Gets a <see cref="VapMotor"/> array.
		/// </summary>
		public VapMotor[] LinkedVapMotors {
			get {
				var resultArray = new ArrayList ();

				// first, just get the values from database that are actually linked
				var articleVapMotorTable = AppHost.Host.Current.DataQuerier.ExecuteTable (
					$@"EXECUTE [GetArticleVapMotors] 
					@ArticleID={ID}");

				if (articleVapMotorTable != null) {

					foreach (DataRow row in articleVapMotorTable.Rows) 	{

						var result = new VapMotor ();
						result.Load (row);

						if (result.IsEmpty) continue;

						var mustAdd = true;

						// A stored link that is queued for removal is hidden, unless the same ID
						// is also queued for adding, in which case it stays in the list.
						if (ToRemoveLinkedVapMotors != null && ToRemoveLinkedVapMotors.IndexOf (result.ID) >= 0) {
							if (ToAddLinkedVapMotors == null || ToAddLinkedVapMotors.IndexOf (result.ID) < 0) {
								mustAdd = false;
							}
						}

						if (mustAdd) {
							resultArray.Add (result);
						}
					}
				}

				// then add those that have been previously added with the AddLinkedVapMotor
				// method, but which are currently still not in the resultArray
				if (ToAddLinkedVapMotors != null) {

					foreach (int addedVapMotorID in ToAddLinkedVapMotors) {

						// mustAdd is true here only when the ID is already in resultArray and not
						// queued for removal; otherwise the motor is fetched and appended.
						var mustAdd = false;

						foreach (VapMotor connectedVapMotor in resultArray) {
							if (connectedVapMotor.ID == addedVapMotorID) {
								if (ToRemoveLinkedVapMotors == null || ToRemoveLinkedVapMotors.IndexOf (addedVapMotorID) < 0) {
									mustAdd = true;
									break;
								}
							}
						}

						// An ID present in both queues was already kept by the database loop, and
						// this branch appends it a second time, so the array can then contain the
						// same motor twice.
						if (mustAdd == false) {
							var addedVapMotor = AppHost.Host.Current.DboManager.GetVapMotorByID (addedVapMotorID);
							if (false == addedVapMotor.IsEmpty) {
								resultArray.Add (addedVapMotor);
							}
						}
					}
				}

				// The result is null rather than an empty array when nothing is linked, so callers
				// must test for null before iterating.
				if (resultArray.Count == 0)
					return null;

				return (VapMotor[]) (resultArray.ToArray (typeof (VapMotor)));
			}
		}


		/// <summary>
		/// Gets a <see cref="VapAirCooledCondenser"/> array.
		/// </summary>
		public VapAirCooledCondenser[] LinkedVapAirCooledCondensers {
			get
			{
				var resultArray = new ArrayList();

				// first, just get the values from database that are actually linked
				var articleVapAccTable = AppHost.Host.Current.DataQuerier.ExecuteTable(
					$@"EXECUTE [GetArticleVapAirCooledCondensers] 
					@ArticleID={ID}");

				if (articleVapAccTable != null)
				{
					foreach (DataRow row in articleVapAccTable.Rows)
					{
						var vapAcc = new VapAirCooledCondenser();
						vapAcc.Load(row);

						if (vapAcc.IsEmpty) continue;

						var mustAdd = true;

						if (ToRemoveLinkedVapAirCooledCondensers != null && ToRemoveLinkedVapAirCooledCondensers.IndexOf (vapAcc.ID) >= 0)
						{
							if (ToAddLinkedVapAirCooledCondensers == null || ToAddLinkedVapAirCooledCondensers.IndexOf (vapAcc.ID) < 0)
								mustAdd = false;
						}

						if (mustAdd)
							resultArray.Add (vapAcc);
					}
				}

				// then add those that have been previously added with the AddLinkedVapAirCooledCondenser
				// method, but which are currently still not in the resultArray
				if (ToAddLinkedVapAirCooledCondensers != null) 
				{
					foreach (int addedVapAccID in ToAddLinkedVapAirCooledCondensers) 
					{
						var mustAdd = false;

						// try to see whether this ID is both in the resultArray
						// and whether it is not in the ToRemoveLinkedVapAirCooledCondensers list
						// (quite a complicated logic)
						foreach (VapAirCooledCondenser connectedVapAcc in resultArray) 
						{
							if (connectedVapAcc.ID == addedVapAccID) 
							{
								// Mirrors the motor logic in LinkedVapMotors: an ID already taken
								// from the database and not marked for removal is skipped, and all
								// other queued IDs are loaded by ID below.
								if (ToRemoveLinkedVapAirCooledCondensers == null || ToRemoveLinkedVapAirCooledCondensers.IndexOf (addedVapAccID) < 0) 
								{
									mustAdd = true;
									break;
								}
							}
						}

						// at this point we know whether this ID has already
						// been taken up to the resultArray by the database reading
						// loop above (indicated by mustAdd being true)
						// but if it hasn't, we have to add it manually
						if (mustAdd == false) 
						{
							// finally, add the object to the collection, if it is
							// not an empty item
							var addedVapAcc = new VapAirCooledCondenser ();
							// Queued condensers are loaded one at a time by ID; a deleted or
							// unknown ID leaves the object empty, and the next check drops it.
							addedVapAcc.Load (addedVapAccID);

							if (addedVapAcc.IsEmpty == false)
								resultArray.Add (addedVapAcc);
						}
					}
				}

				if (resultArray.Count == 0)
					return null;

				return (VapAirCooledCondenser[]) (resultArray.ToArray (typeof (VapAirCooledCondenser)));

			}
		}


		/// <summary>
		/// Gets the base article of this article.
		/// </summary>
		public Article BaseArticle {
			get {
				return AppHost.Host.Current.DboManager.GetArticleByID (BaseArticleID);
			}
			set {
				// Empty articles count as no link and store ID 0, which HasBaseArticle then
				// reports as false.
				if (value == null || value.IsEmpty)
					BaseArticleID = 0;
				else
					BaseArticleID = value.ID;
			}
		}

		/// <summary>
		/// Gets the satellite article of this article.
		/// </summary>
		public Article SatelliteArticle {
			get {
				return AppHost.Host.Current.DboManager.GetArticleByID (SatelliteArticleID);
			}
			set {
				if (value == null || value.IsEmpty)
					SatelliteArticleID = 0;
				else
					SatelliteArticleID = value.ID;
			}
		}

		/// <summary>
		/// Gets or sets user that last released this article.
		/// </summary>
		/// <value>
		/// <see cref="User"/> object.
		/// </value>
		public User LastReleasedByUser
		{
			get
			{
				return AppHost.Host.Current.DboManager.GetUserByLoginName (LastReleasedBy);
			}
			set
			{
				// Null or empty users are ignored, so this setter can never clear LastReleasedBy.
				if (value != null && !value.IsEmpty)
					LastReleasedBy = value.LoginName;
			}
		}


		/// <summary>
		/// Gets the second description string.
		/// </summary>
		/// <value>
		/// This is a read-only property equal to <see cref="Description2Ml"/>.<see cref="LanguageStringCollection.GetString()"/>.
		/// </value>
		/// <see cref="Description2Ml"/>
		public string Description2 {
			get {
				return Description2Ml.GetString ();
			}
		}


		/// <summary>
		/// Gets an array of <see cref="TechnicalDataValue"/> objects associated with this Article.
		/// </summary>
		public TechnicalDataValue[] TechnicalDataValues {
			get {
				if (_technicalDataValues == null) {
					_technicalDataValues = AppHost.Host.Current.DboManager.GetTechnicalDataValuesByArticleID (ID);
				}
				return _technicalDataValues; 
			}
		}


		/// <summary>
		/// Retrieves an ArticleTechnicalDataValue for this article.
		/// </summary>
		/// <param name="objectID">The ObjectID descriptor to look for.</param>
		/// <returns>One TechnicalDataValue object or <b>null</b>.</returns>
		public TechnicalDataValue GetTechnicalDataValueWithObjectID (string objectID) 
		{
			return TechnicalDataValue.GetArticleTechnicalDataValueWithObjectID (this, objectID);
		}


		/// <summary>
		/// Gets an array of <see cref="InterfaceValue"/> objects associated with this Article.
		/// </summary>
		public InterfaceValue[] InterfaceValues {
			get {
				if (_interfaceValues == null) {
					_interfaceValues = AppHost.Host.Current.DboManager.InterfaceValuesByArticleID (ID);
				}
				return _interfaceValues; 
			}
		}

		/// <summary>
		/// Gets an array of <see cref="ShipmentVolume"/> objects associated with this Article.
		/// </summary>
		public ShipmentVolume[] ShipmentVolumes {
			get {
				if (_shipmentVolumes == null) {
					_shipmentVolumes = AppHost.Host.Current.DboManager.GetShipmentVolumesByArticleID (ID);
				}
				return _shipmentVolumes; 
			}
		}

		/// <summary>
		/// Gets an array of <see cref="Accessory"/> objects associated with this Article.
		/// </summary>
		public Accessory[] Accessories {
			get {
				if (_accessories == null) {
					_accessories = AppHost.Host.Current.DboManager.GetAccessoriesByArticleID (ID);
				}
				return _accessories; 
			}
		}

		/// <summary>Gets an array of <see cref="DocumentationFile"/> objects associated with this Article.</summary>
		public DocumentationFile[] DocumentationFiles {
			get {
				var dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable (
					$"EXECUTE [GetArticleDocumentationFiles] @ArticleID={ID}");

				if (dataTable == null) return null;
				
				var arrayList = new ArrayList (dataTable.Rows.Count);

				foreach (DataRow row in dataTable.Rows) 
				{
					var documentationFile = new Caldedex.Runtime.DataLayer.Documentation.DocumentationFile ();
					documentationFile.Load (row);
					if (false == documentationFile.IsEmpty)
						arrayList.Add (documentationFile);
				}

				if (arrayList.Count == 0) 
					return null;

				arrayList.Sort ();

				return (DocumentationFile[]) (arrayList.ToArray (typeof (DocumentationFile)));
			}
		}

		/// <summary>Gets an array of <see cref="SparePartList"/> objects associated with this Article.</summary>
		public SparePartList[] SparePartsList {
			get {
				var dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable (
					$"EXECUTE [GetArticleSparePartsList] @ArticleID={ID}");

				if (dataTable == null) return null;
				
				var arrayList = new ArrayList (dataTable.Rows.Count);

				foreach (DataRow row in dataTable.Rows) 
				{
					var sparePartList = new SparePartList (SparePartList.TableTempMode.UseReal);
					sparePartList.Load (row);
					if (false == sparePartList.IsEmpty)
						arrayList.Add (sparePartList);
				}

				if (arrayList.Count == 0) 
					return null;

				arrayList.Sort ();

				return (SparePartList[])(arrayList.ToArray (typeof (SparePartList)));
			}
		}

		/// <summary>Flag for any manual changes after release.</summary>
		public bool IsModified {
			get { return _isModified; }
			set { _isModified = value; }
		}

		/// <summary>
		/// Returns whether an image to this article is not image-linked.
		/// </summary>
		public bool IsProductImageMissing {
			get {
				// Reads the field directly, so checking does not log anything the way setting
				// ImageFilename does.
				return string.IsNullOrEmpty (_imageFilename);
			}
		}

		/// <summary>
		/// Returns whether any of the referenced images is missing from the disk.
		/// </summary>
		public bool AreReferencedImagesMissing {
			get {
				var fileCollection = new Hashtable ();

				// Holds one entry; a null or empty file name is skipped, so a missing image name
				// counts as nothing missing.
				fileCollection [_imageFilename ?? string.Empty] = AppHost.Host.Current.Settings.ArticleImagesPath + _imageFilename;

				foreach (string fileNameToCheck in fileCollection.Keys) {
					if (string.IsNullOrEmpty (fileNameToCheck)) continue;
					var fullFilePath = fileCollection [fileNameToCheck] as string;
					if (!string.IsNullOrEmpty (fullFilePath) && !FileHelper.SafeFileExists (fullFilePath))
						return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Returns whether any of the referenced construction images is missing from the disk.
		/// </summary>
		public bool AreReferencedConstructionImagesMissing {
			get {
				var fileCollection = new Hashtable ();

				// Keys are file names, so repeated names across the nine slots are checked only
				// once; a null name is stored under an empty key, which is skipped.
				fileCollection[ConstructionMeasurementImageFilenames[0] ?? string.Empty]
					= FileHelper.MakeFullArticleConstructionImagePath(ConstructionMeasurementImageFilenames[0]);

				fileCollection[ConstructionMeasurementImageFilenames[1] ?? string.Empty]
					= FileHelper.MakeFullArticleConstructionImagePath(ConstructionMeasurementImageFilenames[1]);

				fileCollection[ConstructionMeasurementImageFilenames[2] ?? string.Empty]
					= FileHelper.MakeFullArticleConstructionImagePath(ConstructionMeasurementImageFilenames[2]);
				
				fileCollection[ConstructionProductImageFilenames[0] ?? string.Empty]
					= FileHelper.MakeFullArticleConstructionImagePath(ConstructionProductImageFilenames[0]);

				fileCollection[ConstructionProductImageFilenames[1] ?? string.Empty]
					= FileHelper.MakeFullArticleConstructionImagePath(ConstructionProductImageFilenames[1]);

				fileCollection[ConstructionProductImageFilenames[2] ?? string.Empty]
					= FileHelper.MakeFullArticleConstructionImagePath(ConstructionProductImageFilenames[2]);
				
				fileCollection[ConstructionExplosionImageFilenames[0] ?? string.Empty]
					= FileHelper.MakeFullArticleConstructionImagePath(ConstructionExplosionImageFilenames[0]);

				fileCollection[ConstructionExplosionImageFilenames[1] ?? string.Empty]
					= FileHelper.MakeFullArticleConstructionImagePath(ConstructionExplosionImageFilenames[1]);

				fileCollection[ConstructionExplosionImageFilenames[2] ?? string.Empty]
					= FileHelper.MakeFullArticleConstructionImagePath(ConstructionExplosionImageFilenames[2]);

				foreach (string fileNameToCheck in fileCollection.Keys)
				{
					if (string.IsNullOrEmpty (fileNameToCheck)) continue;
					var fullFilePath = fileCollection [fileNameToCheck] as string;
					if (!string.IsNullOrEmpty (fullFilePath) && !FileHelper.SafeFileExists (fullFilePath))
						return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Returns the date this article was last modified.
		/// </summary>
		public string FormattedLastModifiedAt
		{
			get
			{
				// Always empty; no modification date is held on this class.
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns the date this article was last released.
		/// </summary>
		public string FormattedLastReleasedAt
		{
			get
			{
				return formatDateTime (LastReleasedAt);
			}
		}

		/// <summary>
		/// Returns the date this article was last imported.
		/// </summary>
		public string FormattedLastImportedAt
		{
			get
			{
				return formatDateTime (LastImportedAt);
			}
		}

		/// <summary>
		/// Returns a string representing the visibility of this article.
		/// </summary>
		public string VisibilityString
		{
			get
			{
				var result = string.Empty;

				// Flags appear in fixed order: an article visible on the internet and in VAP but
				// not in print gives "IV".
				if (IsVisibleInternet)
					result += "I";

				if (IsVisiblePrintedCatalogue)
					result += "P";

				if (IsVisibleVap)
					result += "V";

				return result;
			}
		}

		/// <summary>
		/// Returns the effective ghost-linked article of this article.
		/// </summary>
		/// <value>This article if it is no ghost article, or the article it ghost-links to otherwise.</value>
		public Article EffectiveGhostLinkedArticle {
			get {
				// The walk follows ghost pointers until it reaches a non-ghost article or an
				// unresolvable pointer; a cycle of ghost pointers would recurse without end.
				if (IsGhostArticle) {
					// The getter queries the database on each call, so GhostPointerToArticle is
					// fetched twice on this path.
					if (GhostPointerToArticle == null)
						return this;
					return GhostPointerToArticle.EffectiveGhostLinkedArticle;
				}
				return this;
			}
		}

		/// <summary>
		/// Returns the article ascribed to an article in case no VAP-relevant data is provided.
		/// </summary>
		public Article EffectiveArticleForVap {
			get
			{
				// Falls back to the base article only when that base itself reports associated VAP
				// data; otherwise this article is returned.
				if (!HasVapDataAssociated)
				{
					var baseArticle = BaseArticle;
					if (baseArticle == null || !baseArticle.HasVapDataAssociated)
						return this;
					return baseArticle;
				}
				return this;
			}
		}

		/// <summary>
		/// Gets an array of <see cref="Article"/> objects associated with this Article as base articles.
		/// </summary>
		public Article[] BaseArticleForArticles {
			get {
				var dataTable = AppHost.Host.Current.DataQuerier.ExecuteTable (
					$@"EXECUTE [GetArticlesBeingBaseArticleFor] 
					@ArticleID={ID}");

				if (dataTable == null) return null;

				var articles = new ArrayList (dataTable.Rows.Count);

				foreach (DataRow row in dataTable.Rows) {
					var bros = new Article ();
					bros.Load (row);

					if (false == bros.IsEmpty)
						articles.Add (bros);
				}

				if (articles.Count <= 0) 
					return null;

				articles.Sort ();

				return (Article[]) (articles.ToArray (typeof (Article)));
			}
		}

		/// <summary>
		/// Returns true if this is a ghost article.
		/// </summary>
		public bool IsGhostArticle {
			get {
				// An ID of zero or below means the article is not a ghost; the setter of
				// GhostPointerToArticle writes zero for null.
				if (GhostPointerToArticleID <= 0)
					return false;

				return true;
			}
		}

		/// <summary>
		/// Returns the ghost article state.
		/// </summary>
		/// <value>
		/// A <see cref="GhostArticleState"/> value.
		/// </value>
		/// <see cref="IsGhostArticle"/>
		public GhostArticleState GhostArticleState {
			get {
				if (IsGhostArticle)
					return GhostArticleState.Ghost;

				return GhostArticleState.Real;
			}
		}

		/// <summary>
		/// Gets or sets the ghost-pointer-to article.
		/// </summary>
		public Article GhostPointerToArticle {
			get {
				return AppHost.Host.Current.DboManager.GetArticleByID (GhostPointerToArticleID);
			}
			set {
				if (value == null)
					GhostPointerToArticleID = 0;
				else 
					GhostPointerToArticleID = value.ID;
			}
		}


		/// <summary>
		/// Copies image filenames from passed article.
		/// </summary>
		/// <param name="article">Article to copy image filenames from.</param>
		public void CopyImagesFrom (Article article) {
			// Assigns the field directly, so this copy produces no log entry.
			_imageFilename = article._imageFilename;
			WebImageSmallFilename = article.WebImageSmallFilename;
			WebImageLargeFilename = article.WebImageLargeFilename;
		}

		/// <summary>
		/// Copies measurement images from passed article.
		/// </summary>
		/// <param name="article">Article to copy image filenames from.</param>
		public void CopyMeasurementImagesFrom (Article article) {
			ConstructionMeasurementImageFilenames = DboBase.DeepClone (article.ConstructionMeasurementImageFilenames) as string[];
			WebConstructionMeasurementImageFilenames = DboBase.DeepClone (article.WebConstructionMeasurementImageFilenames) as string[];
		}

		/// <summary>
		/// Copies product images from passed article.
		/// </summary>
		/// <param name="article">Article to copy image filenames from.</param>
		public void CopyProductImagesFrom (Article article) {
			ConstructionProductImageFilenames = DboBase.DeepClone (article.ConstructionProductImageFilenames) as string[];
			WebConstructionProductImageFilenames = DboBase.DeepClone (article.WebConstructionProductImageFilenames) as string[];
		}
		
		/// <summary>
		/// Copies explosion images from passed article.
		/// </summary>
		/// <param name="article">Article to copy image filenames from.</param>
		public void CopyExplosionImagesFrom (Article article) {
			ConstructionExplosionImageFilenames = DboBase.DeepClone (article.ConstructionExplosionImageFilenames) as string[];
			WebConstructionExplosionImageFilenames = DboBase.DeepClone (article.WebConstructionExplosionImageFilenames) as string[];
		}


		/// <summary>
		/// Controls if this article is a F article or not.
		/// </summary>
		/// <value>
		/// <b>true</b> if we're a F article.
		/// </value>
		public bool IsFArticle {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().StartsWith ("F");
			}
		}

		/// <summary>
		/// Controls if this article is a FK article or not.
		/// </summary>
		/// <value>
		/// <b>true</b> if we're a FK article.
		/// </value>
		public bool IsFKArticle {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().StartsWith ("FK");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as an air-cooled condensing unit.
		/// </summary>
		public bool IsAirCooledCondensingUnit {
			get {
				// Unlike most checks here, this property does not test IsEmpty; it relies on
				// Description1 alone.
				return Description1 != null && Description1.ToUpper ().StartsWith ("S") && Description1.ToUpper ().EndsWith ("L");
			}
		}

		public bool IsAirCooledCondensingUnit4 {
			get {
				if (Description1 == null)
					return false;

				// Case-insensitive match for names starting with "SHA4", "SHG4", "SHAX4" or
				// "SHGX4".
				const string regexp = "^SH(A|G)X?4";

				return System.Text.RegularExpressions.Regex.IsMatch(Description1, regexp, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a H/G 8/4 article.
		/// </summary>
		public bool IsHG84Article  {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().StartsWith ("HG") && Description1.ToUpper ().IndexOf ("8/4") >= 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a duplex article.
		/// </summary>
		public bool IsDuplexArticle {
			get {
				return IsDhaArticle || IsDhgArticle;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a DHA article.
		/// </summary>
		public bool IsDhaArticle {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().StartsWith ("DHA");
			}
		}

		/// <summary>
		/// Returns whether this article is a HA article.
		/// </summary>
		public bool IsHAArticle {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().StartsWith ("HA");
			}
		}

		/// <summary>
		/// Returns whether this article is a HG article.
		/// </summary>
		/// <remarks>
		/// Determined by this.Description1 beginning with string "hg" or "ex-hg".
		/// </remarks>
		public bool IsHGArticle {
			get {
				if (IsEmpty)
					return false;

				// Also matches "EX-HG" names, so ATEX variants of HG compressors count as HG
				// articles.
				return Description1 != null && (Description1.ToUpper ().StartsWith ("HG") || Description1.ToUpper().StartsWith("EX-HG"));
			}
		}


		/// <summary>
		/// Returns whether this article is a H/G 4-Article.
		/// </summary>
		/// <remarks>
		/// Determined by this.Description1 starting with string "hg" and ending with substring "-4" or "-4 s".
		/// </remarks>
		public bool IsHG4Article {
			get {
				if (IsEmpty)
					return false;

				// Matches names such as "HG34P/380-4" or "HG34P/380-4 S", compared in upper case.
				return Description1 != null 
						&& Description1.ToUpper ().StartsWith ("HG")
						&& (Description1.ToUpper()
							.EndsWith("-4") || Description1.ToUpper()
							.EndsWith("-4 S"));
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a DHG article.
		/// </summary>
		public bool IsDhgArticle {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().StartsWith ("DHG");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a SHA article.
		/// </summary>
		public bool IsShaArticle  {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().StartsWith ("SHA");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a SHA-RU article.
		/// </summary>
		public bool IsShaRUArticle {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().StartsWith ("SHA") && Description1.ToUpper ().EndsWith ("RU");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a SHA-L article.
		/// </summary>
		public bool IsShaLArticle {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().StartsWith ("SHA") && Description1.ToUpper ().EndsWith ("L");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a SHG article.
		/// </summary>
		public bool IsShgArticle  {
			get {
				if (IsEmpty) return false;
				return Description1 != null && Description1.ToUpper ().StartsWith ("SHG");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a SHG-RU article.
		/// </summary>
		public bool IsShgRUArticle {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().StartsWith ("SHG") && Description1.ToUpper ().EndsWith ("RU");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a SHG-L article.
		/// </summary>
		public bool IsShgLArticle {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().StartsWith ("SHG") && Description1.ToUpper ().EndsWith ("L");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a HG CO2 article.
		/// </summary>
		public bool IsHgCo2Article {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().StartsWith ("HG") && Description1.ToUpper ().Contains ("CO2");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a HA CO2 article.
		/// </summary>
		public bool IsHaCo2Article {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().StartsWith ("HA") && Description1.ToUpper ().Contains ("CO2");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a Rk CO2 article.
		/// </summary>
		public bool IsRkCo2Article {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().StartsWith ("RK") && Description1.ToUpper ().Contains ("CO2");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a CO2 transcritical article.
		/// </summary>
		public bool IsCO2TArticle {
			get {
				if (IsEmpty)
					return false;
				// Needs both a trailing "T" and "CO2" anywhere in the name, in either order;
				// "HGX4CO2T" qualifies.
				return Description1 != null && Description1.ToUpper ().EndsWith ("T") && Description1.ToUpper ().Contains ("CO2");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a 2pol AKxxx article.
		/// </summary>
		public bool Is2PolAKArticle {
			get {
				if (IsEmpty)
					return false;

				// The name must start with "HGX34P", must not end in "R410A" or "CO2", and here
				// must also end with "A K".
				return Is2PolArticle && Description1 != null && Description1.ToUpper ().EndsWith ("A K");
			}
		}

		/// <summary>
		/// Gets the compressor type of this article.
		/// </summary>
		public CompressorType CompressorType {
			get {
				// Any compressor-type article whose name ends in "T", such as "HGX4CO2T", is
				// transcritical; other compressors are subcritical, and articles outside a
				// compressor group are none.
				var cg = ProductGroup;
				// The ArticleType of a loaded group is used without a null check here, unlike
				// IsAggregate, which uses null-conditional access.
				if (cg != null && cg.ArticleType.IsCompressor)
					return !string.IsNullOrEmpty (Description1) && Description1.ToUpper ().EndsWith ("T") 
						? CompressorType.transcritical 
						: CompressorType.subcritical;
				return CompressorType.none;
			}
		}


		/// <summary>
		/// Get the HGZ status of this compressor.
		/// </summary>
		/// <value><b>true</b> if we are a HGZ compressor, <b>false</b> otherwise.</value>
		public bool IsHgzArticle {
			get {
				if (IsEmpty) return false;
				return Description1 != null && Description1.ToUpper().StartsWith("HGZ");
			}
		}

		/// <summary>
		/// Get the R407C status of this compressor.
		/// </summary>
		/// <value><b>true</b> if we are a R407C compressor, <b>false</b> otherwise.</value>
		public bool IsHgR407cArticle {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().StartsWith ("HG") && Description1.ToUpper ().EndsWith ("R407C");
			}
		}

		/// <summary>
		/// Get the R410A status of this compressor.
		/// </summary>
		/// <value><b>true</b> if we are a R410A compressor, <b>false</b> otherwise.</value>
		public bool IsHgR410aArticle {
			get {
				if (IsEmpty)
					return false;
				return Description1 != null && Description1.ToUpper ().StartsWith ("HG") && Description1.ToUpper ().EndsWith ("R410A");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a FZ article.
		/// </summary>
		public bool IsFZArticle {
			get {
				if (IsEmpty)
					return false;
				return Description1 != null && Description1.ToUpper ().StartsWith ("FZ");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a FDK article.
		/// </summary>
		public bool IsFdkArticle {
			get {
				if (IsEmpty)
					return false;
				return Description1 != null && Description1.ToUpper ().StartsWith ("FDK");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a CO2 article.
		/// </summary>
		public bool IsCo2Article {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().Contains ("CO2");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded as an aggregate.
		/// </summary>
		public bool IsAggregate {
			get {
				return ProductGroup?.ArticleType?.IsAggregate ?? false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a 2pol article.
		/// </summary>
		public bool Is2PolArticle {
			get {
				return Description1 != null 
						&& Description1.ToUpper().StartsWith("HGX34P") 
						&& !Description1.ToUpper().EndsWith("R410A") 
						&& !Description1.ToUpper().EndsWith("CO2");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a NH3 article.
		/// </summary>
		public bool IsNH3Article {
			get {
				return Description1 != null && Description1.ToUpper ().Contains ("NH3");
			}
		}

		/// <summary>
		/// Gets a value indicating whether this article should be regarded
		/// as a Atex article.
		/// </summary>
		public bool IsAtexArticle {
			get {
				// This test is case-sensitive and reads Size, not Description1, so only an
				// upper-case "EX" prefix in Size marks an ATEX article.
				return Size != null && Size.StartsWith ("EX");
			}
		}

		/// <summary>
		/// Get whether this article is a hot-water-article.
		/// </summary>
		public bool IsHcArticle {
			get {
				if (IsEmpty)
					return false;

				return Description1 != null && Description1.ToUpper ().EndsWith ("HC");
			}
		}

		#endregion


		#region Convert property functions

		/// <summary>
		/// Converts ml/rev to ml/Revolution
		/// </summary>
		public static decimal ConvertToCCM (decimal basevalue) 
		{
			// Multiplies by one million; for example 0.000035 becomes 35.
			decimal converted  = basevalue * 1000000;
			return converted;
		}

		#endregion


		#region Overrides

		/// <summary>
		/// Defines the data associated with this type of object in the database.
		/// </summary>
		/// <param name="row">The DataRow object to load data from.</param>
		public override void Load (DataRow row)
		{
			base.Load(row);

			if (row == null) return;

			DBHelper.ReadField (out _id, row["ID"]);
			DBHelper.ReadField (out ArticleCategoryID, row["ArticleCategoryID"]);
			DBHelper.ReadField (out PartNumber, row["PartNumber"]);
			DBHelper.ReadField (out UseBaseArticleVapData, row["UseBaseArticleVapData"]);
			DBHelper.ReadField (out ProductGroupID, row["ProductGroupID"]);
			DBHelper.ReadField (out OrderPosition, row["OrderPosition"]);
			DBHelper.ReadField (out FreeText, row["FreeText"]);
			DBHelper.ReadField (out BaseArticleID, row["BaseArticleID"]);
			DBHelper.ReadField (out SatelliteArticleID, row["SatelliteArticleID"]);
			DBHelper.ReadField (out LastReleasedBy, row["LastReleasedBy"]);
			DBHelper.ReadField (out LastReleasedAt, row["LastReleasedAt"]);
			DBHelper.ReadField (out LastImportedAt, row["LastImportedAt"]);
			DBHelper.ReadField (out IsVisibleInternet, row["IsVisibleInternet"]);
			DBHelper.ReadField (out IsVisiblePrintedCatalogue, row["IsVisiblePrintedCatalogue"]);
			DBHelper.ReadField (out IsVisibleVap, row["IsVisibleVap"]);
			DBHelper.ReadField (out Description1, row["Description1"]);
			DBHelper.ReadField (out DrawingNumber, row["DrawingNumber"]);
			DBHelper.ReadField (out _imageFilename, row["ImageFilename"]);
			// The three-slot arrays map to columns with suffixes 1 to 3; slot 0 is "...Filename1".
			DBHelper.ReadField (out ConstructionMeasurementImageFilenames[0], row["ConstructionMeasurementImageFilename1"]);
			DBHelper.ReadField (out ConstructionMeasurementImageFilenames[1], row["ConstructionMeasurementImageFilename2"]);
			DBHelper.ReadField (out ConstructionMeasurementImageFilenames[2], row["ConstructionMeasurementImageFilename3"]);
			DBHelper.ReadField (out ConstructionProductImageFilenames[0], row["ConstructionProductImageFilename1"]);
			DBHelper.ReadField (out ConstructionProductImageFilenames[1], row["ConstructionProductImageFilename2"]);
			DBHelper.ReadField (out ConstructionProductImageFilenames[2], row["ConstructionProductImageFilename3"]);
			DBHelper.ReadField (out ConstructionExplosionImageFilenames[0], row["ConstructionExplosionImageFilename1"]);
			DBHelper.ReadField (out ConstructionExplosionImageFilenames[1], row["ConstructionExplosionImageFilename2"]);
			DBHelper.ReadField (out ConstructionExplosionImageFilenames[2], row["ConstructionExplosionImageFilename3"]);
			DBHelper.ReadField (out WebImageSmallFilename, row["WebImageSmallFilename"]);
			DBHelper.ReadField (out WebImageLargeFilename, row["WebImageLargeFilename"]);
			DBHelper.ReadField (out WebConstructionMeasurementImageFilenames[0], row["WebConstructionMeasurementImageFilename1"]);
			DBHelper.ReadField (out WebConstructionMeasurementImageFilenames[1], row["WebConstructionMeasurementImageFilename2"]);
			DBHelper.ReadField (out WebConstructionMeasurementImageFilenames[2], row["WebConstructionMeasurementImageFilename3"]);
			DBHelper.ReadField (out WebConstructionProductImageFilenames[0], row["WebConstructionProductImageFilename1"]);
			DBHelper.ReadField (out WebConstructionProductImageFilenames[1], row["WebConstructionProductImageFilename2"]);
			DBHelper.ReadField (out WebConstructionProductImageFilenames[2], row["WebConstructionProductImageFilename3"]);
			DBHelper.ReadField (out WebConstructionExplosionImageFilenames[0], row["WebConstructionExplosionImageFilename1"]);
			DBHelper.ReadField (out WebConstructionExplosionImageFilenames[1], row["WebConstructionExplosionImageFilename2"]);
			DBHelper.ReadField (out WebConstructionExplosionImageFilenames[2], row["WebConstructionExplosionImageFilename3"]);
			// One column per language, named "Description2" plus the string's field suffix; a
			// suffix without a matching column makes the row indexer throw.
			foreach (LanguageString dbString in Description2Ml) {
				string tempStr;
				DBHelper.ReadField (out tempStr, row ["Description2" + dbString.DbFieldSuffix]);
				dbString.Text = tempStr;
			}
			DBHelper.ReadField (out MaximumDrivingPower, row["MaximumDrivingPower"]);
			DBHelper.ReadField (out Size, row["Size"]);
			DBHelper.ReadField (out NominalMotorPowerPS, row["NominalMotorPowerPS"]);
			DBHelper.ReadField (out NominalMotorPowerKW, row["NominalMotorPowerKW"]);
			DBHelper.ReadField (out StrokeVolume, row["StrokeVolume"]);
			DBHelper.ReadField (out StrokeVolumeCCM, row["StrokeVolumeCCM"]);
			DBHelper.ReadField (out LowerStrokeVolume, row["LowerStrokeVolume"]);
			DBHelper.ReadField (out PredecessorType, row["PredecessorType"]);
			DBHelper.ReadField (out SpeedOfRotationMin, row["SpeedOfRotationMin"]);
			DBHelper.ReadField (out SpeedOfRotationMax, row["SpeedOfRotationMax"]);
			DBHelper.ReadField (out maxInput, row["maxInput"]);
			DBHelper.ReadField (out GhostPointerToArticleID, row["GhostPointerToArticleID"]);
			DBHelper.ReadField (out _proposalTextTextResourceID, row["ProposalTextTextResourceID"]);
		}

		protected override void Store(DataRow row, HandleModifyDateEnum mode)
		{
			base.Store(row, mode);

			if (row == null) return;

			row["ArticleCategoryID"] = DBHelper.WriteField(ArticleCategoryID);
			row["PartNumber"] = DBHelper.WriteField (PartNumber);
			row["UseBaseArticleVapData"] = DBHelper.WriteField(UseBaseArticleVapData);
			row["ProductGroupID"] = DBHelper.WriteField(ProductGroupID);
			row["OrderPosition"] = DBHelper.WriteField(OrderPosition);
			row["FreeText"] = DBHelper.WriteField(FreeText);
			row["BaseArticleID"] = DBHelper.WriteField(BaseArticleID);
			row["SatelliteArticleID"] = DBHelper.WriteField(SatelliteArticleID);
			row["LastReleasedBy"] = DBHelper.WriteField(LastReleasedBy);
			row["LastReleasedAt"] = DBHelper.WriteField(LastReleasedAt);
			row["LastImportedAt"] = DBHelper.WriteField(LastImportedAt);
			row["IsVisibleInternet"] = DBHelper.WriteField(IsVisibleInternet);
			row["IsVisiblePrintedCatalogue"] = DBHelper.WriteField(IsVisiblePrintedCatalogue);
			row["IsVisibleVap"] = DBHelper.WriteField(IsVisibleVap);
			row["Description1"] = DBHelper.WriteField(Description1);
			row["DrawingNumber"] = DBHelper.WriteField(DrawingNumber);
			row["ImageFilename"] = DBHelper.WriteField(_imageFilename);
			row["ConstructionMeasurementImageFilename1"] = DBHelper.WriteField(ConstructionMeasurementImageFilenames[0]);
			row["ConstructionMeasurementImageFilename2"] = DBHelper.WriteField(ConstructionMeasurementImageFilenames[1]);
			row["ConstructionMeasurementImageFilename3"] = DBHelper.WriteField(ConstructionMeasurementImageFilenames[2]);
			row["ConstructionProductImageFilename1"] = DBHelper.WriteField(ConstructionProductImageFilenames[0]);
			row["ConstructionProductImageFilename2"] = DBHelper.WriteField(ConstructionProductImageFilenames[1]);
			row["ConstructionProductImageFilename3"] = DBHelper.WriteField(ConstructionProductImageFilenames[2]);
			row["ConstructionExplosionImageFilename1"] = DBHelper.WriteField(ConstructionExplosionImageFilenames[0]);
			row["ConstructionExplosionImageFilename2"] = DBHelper.WriteField(ConstructionExplosionImageFilenames[1]);
			row["ConstructionExplosionImageFilename3"] = DBHelper.WriteField(ConstructionExplosionImageFilenames[2]);
			row["WebImageSmallFilename"] = DBHelper.WriteField(WebImageSmallFilename);
			row["WebImageLargeFilename"] = DBHelper.WriteField(WebImageLargeFilename);
			row["WebConstructionMeasurementImageFilename1"] = DBHelper.WriteField(WebConstructionMeasurementImageFilenames[0]);
			row["WebConstructionMeasurementImageFilename2"] = DBHelper.WriteField(WebConstructionMeasurementImageFilenames[1]);
			row["WebConstructionMeasurementImageFilename3"] = DBHelper.WriteField(WebConstructionMeasurementImageFilenames[2]);
			row["WebConstructionProductImageFilename1"] = DBHelper.WriteField(WebConstructionProductImageFilenames[0]);
			row["WebConstructionProductImageFilename2"] = DBHelper.WriteField(WebConstructionProductImageFilenames[1]);
			row["WebConstructionProductImageFilename3"] = DBHelper.WriteField(WebConstructionProductImageFilenames[2]);
			row["WebConstructionExplosionImageFilename1"] = DBHelper.WriteField(WebConstructionExplosionImageFilenames[0]);
			row["WebConstructionExplosionImageFilename2"] = DBHelper.WriteField(WebConstructionExplosionImageFilenames[1]);
			row["WebConstructionExplosionImageFilename3"] = DBHelper.WriteField(WebConstructionExplosionImageFilenames[2]);
			foreach (LanguageString dbString in Description2Ml) {
				row ["Description2" + dbString.DbFieldSuffix] = DBHelper.WriteField(dbString.Text);
			}
			row["MaximumDrivingPower"] = DBHelper.WriteField(MaximumDrivingPower);
			row["Size"] = DBHelper.WriteField(Size);
			row["NominalMotorPowerPS"] = DBHelper.WriteField(NominalMotorPowerPS);
			row["NominalMotorPowerKW"] = DBHelper.WriteField(NominalMotorPowerKW);
			row["StrokeVolume"] = DBHelper.WriteField(StrokeVolume);
			// StrokeVolumeCCM is written only for FK articles; for any other article the column
			// keeps whatever value the row already held.
			if (IsFKArticle)
				row["StrokeVolumeCCM"] = DBHelper.WriteField(StrokeVolumeCCM);
			row["LowerStrokeVolume"] = DBHelper.WriteField(LowerStrokeVolume);
			row["PredecessorType"] = DBHelper.WriteField(PredecessorType);
			row["SpeedOfRotationMin"] = DBHelper.WriteField(SpeedOfRotationMin);
			row["SpeedOfRotationMax"] = DBHelper.WriteField(SpeedOfRotationMax);
			row["maxInput"] = DBHelper.WriteField(maxInput);
			row["GhostPointerToArticleID"] = DBHelper.WriteField(GhostPointerToArticleID);
			// An unset proposal text is stored as DB null rather than as the plain field value.
			row["ProposalTextTextResourceID"] = DBHelper.WriteField(_proposalTextTextResourceID, NullBehaviour.WriteDbNullValue);
		}

		#endregion


		#region Store'ing functions

		/// <summary>
		/// Stores the linked objects in their according storages.
		/// </summary>
		private void SaveLinkedItems () {

			// Link rows carry this article's ID, so the article must already have an ID; the
			// exception stops rows from being written against an empty record.
			if (IsEmpty)
				throw new ApplicationException (
					$"Cannot save linked items before this item itself ({this}) is saved.");

			if (ToAddLinkedVapMotors != null) {

				foreach (int vapMotorId in ToAddLinkedVapMotors) {

					// The DELETE before each INSERT keeps a repeated Add from leaving duplicate
					// link rows; adding the same ID twice still ends with exactly one row.
					AppHost.Host.Current.DataQuerier.ExecuteNonQuery (
						$@"DELETE FROM [VapMotorsArticles] 
						WHERE [ArticleID]={ID} AND [VapMotorID]={vapMotorId}");

					AppHost.Host.Current.DataQuerier.ExecuteNonQuery (
						$@"INSERT INTO [VapMotorsArticles] 
						([ArticleID], [VapMotorID]) VALUES ({ID},{vapMotorId})");
				}
			}

			// Certification links are written only when RefrigerantForStoringCertificates has been
			// set; without it the queued IDs are skipped here and still cleared at the end of the
			// method.
			if (ToAddLinkedVapCertifications != null && refrigerantForStoringCertificates != null) {

				foreach (int certificationId in ToAddLinkedVapCertifications) {
		
					AppHost.Host.Current.DataQuerier.ExecuteNonQuery (
						$@"DELETE FROM [Certifications] 
						WHERE [ArticleID]={ID} AND [RefrigerantID]={refrigerantForStoringCertificates.ID} AND [CertificationID]={certificationId}");

					AppHost.Host.Current.DataQuerier.ExecuteNonQuery (
						$@"INSERT INTO [Certifications] 
						([ArticleID], [RefrigerantID], [CertificationID]) VALUES ({ID},{refrigerantForStoringCertificates.ID},{certificationId})");
				}
			}

			// Footnote rows are keyed by refrigerantForStoringFootnotes, so footnotes are written
			// only when the footnote refrigerant is set and under that refrigerant's ID.
			if (ToAddLinkedVapFootnotes != null && refrigerantForStoringFootnotes != null) {

				foreach (int footnoteId in ToAddLinkedVapFootnotes) {

					AppHost.Host.Current.DataQuerier.ExecuteNonQuery (
						$@"DELETE FROM [Footnotes] 
						WHERE [ArticleID]={ID} AND [RefrigerantID]={refrigerantForStoringFootnotes.ID} AND [FootnoteID]={footnoteId}");

					AppHost.Host.Current.DataQuerier.ExecuteNonQuery (
						$@"INSERT INTO [Footnotes] 
						([ArticleID], [RefrigerantID], [FootnoteID]) VALUES ({ID},{refrigerantForStoringFootnotes.ID},{footnoteId})");
				}
			}

			if (ToAddLinkedVapAirCooledCondensers != null) {

				foreach (int vapAccId in ToAddLinkedVapAirCooledCondensers) {

					AppHost.Host.Current.DataQuerier.ExecuteNonQuery (
						$@"DELETE FROM [VapAirCooledCondensersArticles] 
						WHERE [ArticleID]={ID} AND [VapAirCooledCondenserID]={vapAccId}");

					AppHost.Host.Current.DataQuerier.ExecuteNonQuery (
						$@"INSERT INTO [VapAirCooledCondensersArticles] 
						([ArticleID], [VapAirCooledCondenserID]) VALUES ({ID},{vapAccId})");
				}
			}


			if (ToRemoveLinkedVapMotors != null) {

				foreach (int vapMotorId in ToRemoveLinkedVapMotors) {

					AppHost.Host.Current.DataQuerier.ExecuteNonQuery (
						$@"DELETE FROM [VapMotorsArticles] 
						WHERE [ArticleID]={ID} AND [VapMotorID]={vapMotorId}");
				}
			}

			if (ToRemoveLinkedVapCertifications != null && refrigerantForStoringCertificates != null) {

				foreach (int certificationId in ToRemoveLinkedVapCertifications) {

					AppHost.Host.Current.DataQuerier.ExecuteNonQuery (
						$@"DELETE FROM [Certifications] 
						WHERE [ArticleID]={ID} AND [CertificationID]={certificationId} AND [RefrigerantID]={refrigerantForStoringCertificates.ID}");
				}
			}

			// Footnote removals also depend on refrigerantForStoringFootnotes being set, in the
			// same way as the insert block above.
			if (ToRemoveLinkedVapFootnotes != null && refrigerantForStoringFootnotes != null) {

				foreach (int footnoteId in ToRemoveLinkedVapFootnotes) {

					AppHost.Host.Current.DataQuerier.ExecuteNonQuery (
						$@"DELETE FROM [Footnotes] 
						WHERE [ArticleID]={ID} AND [FootNoteID]={footnoteId} AND [RefrigerantID]={refrigerantForStoringFootnotes.ID}");
				}
			}


			if (ToRemoveLinkedVapAirCooledCondensers != null) {

				foreach (int vapAccId in ToRemoveLinkedVapAirCooledCondensers) {

					AppHost.Host.Current.DataQuerier.ExecuteNonQuery (
						$@"DELETE FROM [VapAirCooledCondensersArticles] 
						WHERE [ArticleID]={ID} AND [VapAirCooledCondenserID]={vapAccId}");
				}
			}

			// Every queue is reset to null after one save, so a second Store without new Add or
			// Remove calls writes no link rows, and the Linked* getters fall back to plain
			// database state.
			ToAddLinkedVapMotors = ToAddLinkedVapCertifications = ToAddLinkedVapFootnotes = ToAddLinkedVapAirCooledCondensers = 
			ToRemoveLinkedVapMotors = ToRemoveLinkedVapCertifications = ToRemoveLinkedVapFootnotes = 
			ToRemoveLinkedVapAirCooledCondensers = null;
		}

		#endregion


		#region Static methods

		public string ImagePreviewFilePath
		{
			get
			{
				// The preview is named after the article ID, and a trailing backslash on the
				// folder setting is trimmed to avoid a doubled separator.
				return $@"{AppHost.Host.Current.Settings.ArticleImagePreviewFolderPath.TrimEnd ('\\')}\{ID}.png";
			}
		}

		/// <summary>
		/// Checks whether passed image filename is a valid scale image.
		/// </summary>
		/// <param name="path">The path to the file to be checked.</param>
		/// <returns><b>true</b> when file is a scale image.</returns>
		public bool IsValidScaleExtension (string path) {
			// Only the start of the extension is compared, so "JPGX" or "PNG2" also pass; a path
			// without an extension yields an empty string and returns false.
			path = Path.GetExtension (path).Trim ('.').ToUpper ();
			if (path.IndexOf ("JPEG") == 0 || path.IndexOf ("JPG") == 0 || path.IndexOf ("PNG") == 0 ||
					path.IndexOf ("TIF") == 0 || path.IndexOf ("TIFF") == 0 || path.IndexOf ("GIF") == 0 ||
					path.IndexOf ("BMP") == 0 || path.IndexOf ("EMF") == 0 ||
					path.IndexOf ("WMF") == 0 || path.IndexOf ("ICO") == 0)
				return true;
			return false;
		}
		#endregion

		/// <summary>
		/// Define static field.
		/// </summary>
		public static string TableName {
			get { return "Articles"; }
		}

		#region internal static helper methods
		/// <summary>
		/// Returns formatted date/time value.
		/// </summary>
		/// <param name="dt">Date to be formatted.</param>
		/// <returns>Formatted date time as a string.</returns>
		private static string formatDateTime (DateTime dt) {
			// Uses the current culture's short date and long time patterns, so the output depends
			// on the machine's regional settings.
			return $"{dt.ToShortDateString ()} {dt.ToLongTimeString ()}";
		}

		#endregion
		
		#region Data fields




		/// <summary>
		/// Is this article visible in the internet?
		/// </summary>
		public bool IsVisibleInternet = true;

		/// <summary>
		/// Defines whether this article is visible or not in the printed catalogue.
		/// </summary>
		public bool IsVisiblePrintedCatalogue = true;

		/// <summary>
		/// Defines whether this article is visible or not in the VAP.NET.
		/// </summary>
		public bool IsVisibleVap = true;

		/// <summary>
		/// The second name of the article.
		/// </summary>
		public LanguageStringCollection Description2Ml = 
			new LanguageStringCollection (true);

		/// <summary>
		/// The article construction measurement image file names.
		/// </summary>
		public string[]	
			ConstructionMeasurementImageFilenames = new string[3];

		/// <summary>
		/// The article construction product image file names.
		/// </summary>
		public string[]
			ConstructionProductImageFilenames = new string[3];

		/// <summary>
		/// The article construction explosion image file names.
		/// </summary>
		public string[]	
			ConstructionExplosionImageFilenames = new string[3];

		// All web-side image property values.
		/// <summary>
		/// Gets or sets the article web construction measurement image filenames.
		/// </summary>
		public string[] WebConstructionMeasurementImageFilenames = new string[3];

		/// <summary>
		/// Gets or sets the article web construction product image filenames.
		/// </summary>
		public string[] WebConstructionProductImageFilenames = new string[3];
		
		/// <summary>
		/// Gets or sets the article web construction explosion image filenames.
		/// </summary>
		public string[] WebConstructionExplosionImageFilenames = new string[3];

		#endregion


		#region Closed members
		private TextResource _proposalText;

		private int _proposalTextTextResourceID;


		/// <summary>
		/// Gets or sets the text block that is transferred to commercial offer
		/// </summary>
		public TextResource ProposalText {
			get {
				// A null lookup result is not cached, so each access without a text resource
				// queries again.
				if (_proposalText == null)
					_proposalText = AppHost.Host.Current.DboManager.GetTextResourceByID (_proposalTextTextResourceID);

				return _proposalText;
			}
			set
			{
				// The cached text and its ID are both replaced; passing null clears them.
				_proposalText = value;
				_proposalTextTextResourceID = value == null ? 0 : value.ID;
			}		}


		/// <summary>
		/// Gets the text of the text block that is transferred to commercial offer
		/// </summary>
		public string DisplayProposalText {
			get { 
				var proposalText = ProposalText;
				return proposalText == null ? string.Empty : proposalText.Text;
			}
		}

		#endregion

		public string ArticleText {
			get { return ToString (); }
		}
		public int ArticleCategoryID;
		public string PartNumber;
		public bool UseBaseArticleVapData;
		
		public int ProductGroupID;
		public int OrderPosition;
		public string FreeText;
		public int BaseArticleID;
		public int SatelliteArticleID;

		public string LastReleasedBy;
		public DateTime LastReleasedAt;
		public DateTime LastImportedAt;

		private bool _isModified;

		public string Description1;
		public string DrawingNumber;

		private string _imageFilename;
		public string WebImageSmallFilename;
		public string WebImageLargeFilename;

		public double MaximumDrivingPower;
		public string Size;
		public double NominalMotorPowerPS;
		public double NominalMotorPowerKW;
		public decimal StrokeVolume;
		public decimal StrokeVolumeCCM;
		public decimal LowerStrokeVolume;
		public string PredecessorType;
		public double SpeedOfRotationMin;
		public double maxInput;
		public double SpeedOfRotationMax;
		public int GhostPointerToArticleID;


		#region ICloneable Members

		/// <summary>
		/// Creates a clone object out of the current object.
		/// </summary>
		/// <returns>A clone object.</returns>
		public Object Clone () 
		{
			var result = new Article ();
			result.CopyFrom (this);
			return result;
		}

		/// <summary>
		/// Copies data from passed object to current one.
		/// </summary>
		/// <param name="o">Source object.</param>
		public override void CopyFrom (object o) 
		{
			base.CopyFrom (o);
			var from = (Article)o;

			// The ID is copied too, so a clone stands for the same database row;
			// DoUpdateGhostLinkedArticle restores its own ID afterwards for this reason.
			_id = from.ID;
			ArticleCategoryID = from.ArticleCategoryID;
			PartNumber = from.PartNumber;
			UseBaseArticleVapData = from.UseBaseArticleVapData;
			ProductGroupID = from.ProductGroupID;
			OrderPosition = from.OrderPosition;
			FreeText = from.FreeText;
			BaseArticleID = from.BaseArticleID;
			SatelliteArticleID = from.SatelliteArticleID;
			LastReleasedBy = from.LastReleasedBy;
			LastReleasedAt = from.LastReleasedAt;
			LastImportedAt = from.LastImportedAt;
			IsVisibleInternet = from.IsVisibleInternet;
			IsVisiblePrintedCatalogue = from.IsVisiblePrintedCatalogue;
			IsVisibleVap = from.IsVisibleVap;
			Description1 = from.Description1;
			// The language strings and image arrays are cloned so that edits on the copy do not
			// change the source; the refrigerant references are shared.
			Description2Ml = from.Description2Ml.Clone () as LanguageStringCollection;
			DrawingNumber = from.DrawingNumber;
			_imageFilename = from._imageFilename;
			ConstructionMeasurementImageFilenames = DeepClone (from.ConstructionMeasurementImageFilenames) as string[];
			ConstructionProductImageFilenames = DeepClone (from.ConstructionProductImageFilenames) as string[];
			ConstructionExplosionImageFilenames = DeepClone (from.ConstructionExplosionImageFilenames) as string[];
			WebImageSmallFilename = from.WebImageSmallFilename;
			WebImageLargeFilename = from.WebImageLargeFilename;
			WebConstructionMeasurementImageFilenames = DeepClone (from.WebConstructionMeasurementImageFilenames) as string[];
			WebConstructionProductImageFilenames = DeepClone (from.WebConstructionProductImageFilenames) as string[];
			WebConstructionExplosionImageFilenames = DeepClone (from.WebConstructionExplosionImageFilenames) as string[];
			MaximumDrivingPower = from.MaximumDrivingPower;
			Size = from.Size;
			NominalMotorPowerPS = from.NominalMotorPowerPS;
			NominalMotorPowerKW = from.NominalMotorPowerKW;
			StrokeVolume = from.StrokeVolume;
			StrokeVolumeCCM = from.StrokeVolumeCCM;
			LowerStrokeVolume = from.LowerStrokeVolume;
			PredecessorType = from.PredecessorType;
			SpeedOfRotationMin = from.SpeedOfRotationMin;
			SpeedOfRotationMax = from.SpeedOfRotationMax;
			maxInput = from.maxInput;
			GhostPointerToArticleID = from.GhostPointerToArticleID;
			ToAddLinkedVapMotors = DeepCloneInts (from.ToAddLinkedVapMotors) as ArrayList;
			ToAddLinkedVapCertifications = DeepCloneInts (from.ToAddLinkedVapCertifications) as ArrayList;
			ToAddLinkedVapFootnotes = DeepCloneInts (from.ToAddLinkedVapFootnotes) as ArrayList;
			ToAddLinkedVapAirCooledCondensers = DeepCloneInts (from.ToAddLinkedVapAirCooledCondensers) as ArrayList;
			ToRemoveLinkedVapMotors = DeepCloneInts (from.ToRemoveLinkedVapMotors) as ArrayList;
			ToRemoveLinkedVapCertifications = DeepCloneInts (from.ToRemoveLinkedVapCertifications) as ArrayList;
			ToRemoveLinkedVapFootnotes = DeepCloneInts (from.ToRemoveLinkedVapFootnotes) as ArrayList;
			ToRemoveLinkedVapAirCooledCondensers = DeepCloneInts (from.ToRemoveLinkedVapAirCooledCondensers) as ArrayList;
			MustRecalcMotorPowerFromVapMotor = from.MustRecalcMotorPowerFromVapMotor;
			refrigerantForStoringCertificates = from.refrigerantForStoringCertificates;
			refrigerantForStoringFootnotes = from.refrigerantForStoringFootnotes;
			_proposalTextTextResourceID = from._proposalTextTextResourceID;
		}

		#endregion


		#region IComparable Members

		/// <summary>
		/// Implements the object sorting logic.
		/// </summary>
		/// <param name="obj">Other object to compare against.</param>
		/// <returns>Comparison results; see <see cref="DboBase.CompareTo">DboBase.CompareTo</see>.</returns>
		public new int CompareTo (object obj)
		{
			var b = (Article)obj;

			// prepocessing - group/order position comparison

			// product groups
			if (ProductGroupID != b.ProductGroupID)
				return ProductGroup.CompareTo (b.ProductGroup);

			// order positions
			if (OrderPosition != b.OrderPosition) 
				return OrderPosition.CompareTo (b.OrderPosition);

			// name comparisons
			if (Description1 != b.Description1)
				return Description1.CompareTo (b.Description1);

			if (PartNumber != b.PartNumber)
				return PartNumber.CompareTo (b.PartNumber);

			// Description2 reads the language collection and falls through to string comparison,
			// so a null text would throw.
			return Description2.CompareTo (b.Description2);
		}


		#endregion
	}
}
