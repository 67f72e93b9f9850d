using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Linq;

using System.Text.RegularExpressions;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.BLL.Helper;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.DAL.Objects.Compressor;
using Caldedex.Vap.Runtime.DAL.Objects.Documentation;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Caldedex.Vap.Runtime.DAL.Objects.ProductGroup;
using Caldedex.Vap.Runtime.DAL.Objects.TechnicalData;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using Zeta.EnterpriseLibrary.Common;
using Zeta.EnterpriseLibrary.Data;

namespace Caldedex.Vap.Runtime.DAL.Objects.Article
{
	/// <summary>
	/// Represents a product of CALDEDEX.
	/// </summary>	
	public class Article : DboBase, ICloneable, IComparable,
		ITechnicalDataValuePlaceholderAware
	{
		#region temporary Collections / Properties

		/// <summary>
		/// Vap motors to add 
		/// </summary>
		private ArrayList ToAddLinkedVapMotors;

		/// <summary>
		/// Linked certifications to add 
		/// </summary>
		private ArrayList ToAddLinkedVapCertifications;

		/// <summary>
		/// Linked footnotes to add 
		/// </summary>
		private ArrayList ToAddLinkedVapFootnotes;


		/// <summary>
		/// Linked vap air cooled condensers to add 
		/// </summary>
		private ArrayList ToAddLinkedVapAirCooledCondensers;

		/// <summary>
		/// Linked certifications to remove
		/// </summary>
		private ArrayList ToRemoveLinkedVapCertifications;

		/// <summary>
		/// Linked footnotes to remove
		/// </summary>
		private ArrayList ToRemoveLinkedVapFootnotes;

		/// <summary>
		/// Vap motors to remove
		/// </summary>
		private ArrayList ToRemoveLinkedVapMotors;

		/// <summary>
		/// Linked vap air  cooled condensers to remove
		/// </summary>
		private ArrayList ToRemoveLinkedVapAirCooledCondensers;

		/// <summary>
		/// Indicates if motor power calculated from selected vap motor is needed
		/// or the parameter was loaded from the database
		/// </summary>
		private bool MustRecalcMotorPowerFromVapMotor;

		/// <summary>
		/// The refrigerant to use for storing certificates.
		/// </summary>
		private VapRefrigerant refrigerantForStoringCertificates;
		/// <summary>
		/// The refrigerant to use for storing footnotes.
		/// </summary>
		private VapRefrigerant refrigerantForStoringFootnotes;

		/// <summary>
		/// The ID of the text resource with the proposal text
		/// </summary>
		private int _proposalTextTextResourceID;

		#endregion

		private ArticleCategory _articleCategory = null;
		/* Database columns */
		/// <summary>
		/// ArticleCategoryID ( pending: for existing GhostArticles only! )
		/// </summary>
		public int ArticleCategoryID;

		/// <summary>
		/// The original article position
		/// </summary>
		public string PartNumber;

		/// <summary>
		/// Indicates whether to use vap data from base article instead of this one
		/// </summary>
		public bool UseBaseArticleVapData;

		/// <summary>
		/// The ID of the product group
		/// </summary>
		public int ProductGroupID;

		/// <summary>
		/// The display order position of the article in the product group
		/// </summary>
		public int OrderPosition;


		/// <summary>
		/// A free text entered to the article
		/// </summary>
		public string FreeText;

		/// <summary>
		/// If the article has a neighbour for in-/outlet fittings the article id is stored here
		/// </summary>
		public int BaseArticleID;
		/// <summary>
		/// If the article has a neighbour with special equipment (Injection/Economizer)
		/// the article id is stored here
		/// </summary>
		public int SatelliteArticleID;

		public bool IsVisibleInternet = true;
		public bool IsVisiblePrintedCatalogue = true;
		public bool IsVisibleVap = true;

		/// <summary>
		/// The user who last released the article. 
		/// Users are identified using their login name.
		/// </summary>
		public string LastReleasedBy;

		/// <summary>
		/// Date and time of last release.
		/// </summary>
		public DateTime LastReleasedAt;

		/// <summary>
		/// Date and time of last import.
		/// Probably this value becomes obsolete.
		/// </summary>
		public DateTime LastImportedAt;

		/// <summary>
		/// VapTest visibility 
		/// </summary>
		public bool IsVisibleVapTest;


		/// <summary>
		/// Used to force recalculation of the calculated values, even if
		/// modification of the lower-level items wasn't detected.
		/// </summary>
		private bool _isModified;


		/// <summary>
		/// description
		/// </summary>
		public string _description1;

		/// <summary>
		/// Multilingual second description
		/// </summary>
		public LanguageStringCollection Description2Ml;

		/// <summary>
		/// Drawing number
		/// </summary>
		public string DrawingNumber;

		/// <summary>
		/// The product image's file name
		/// </summary>
		private string _imageFilename = null;

		/// <summary>
		/// Measurement drawing's file name
		/// </summary>
		public string[] ConstructionMeasurementImageFilenames = new string[3];

		/// <summary>
		/// Construction drawing's file name
		/// </summary>
		public string[] ConstructionProductImageFilenames = new string[3];

		/// <summary>
		/// Exploded construction drawing's file name
		/// </summary>
		public string[] ConstructionExplosionImageFilenames = new string[3];

		/// <summary>
		/// The small web article image's file path
		/// </summary>
		public string WebImageSmallFilename;

		/// <summary>
		/// The large web article image's file path
		/// </summary>
		public string WebImageLargeFilename;

		/// <summary>
		/// Web measurement drawing's file name
		/// </summary>
		public string[] WebConstructionMeasurementImageFilenames = new string[3];

		/// <summary>
		/// Web construction drawing's file name
		/// </summary>
		public string[] WebConstructionProductImageFilenames = new string[3];

		/// <summary>
		/// Exploded construction drawing's file name
		/// </summary>
		public string[] WebConstructionExplosionImageFilenames = new string[3];

		/// <summary>
		/// Drive performance
		/// </summary>
		private double _pmax50;

		/// <summary>
		/// Drive performance with frequency changer
		/// </summary>
		private double _pmaxEfc;

		/// <summary>
		/// Drive performance at 60Hz
		/// </summary>
		private double _pmax60;


		/// <summary>
		/// Size
		/// </summary>
		public string Size;

		/// <summary>
		/// Nominal motor power PS
		/// </summary>
		public double NominalMotorPowerPS;

		/// <summary>
		/// Nominal motor power kW
		/// </summary>
		public double NominalMotorPowerKW;

		/// <summary>
		/// Swept volume
		/// </summary>
		public decimal StrokeVolume;

		/// <summary>
		/// Swept volume/h (ccm)
		/// </summary>
		public decimal StrokeVolumeCCM = 0;

		/// <summary>
		/// Swept volume (lower level)
		/// </summary>
		public decimal LowerStrokeVolume;

		/// <summary>
		/// PRedecessor Type
		/// </summary>
		public string PredecessorType;


		private double _speedOfRotationMin;

		/// <summary>
		/// Maximum input
		/// </summary>
		public double MaxInput;


		private double _speedOfRotationMax;
		private Vap.FrequencyChanger _frequencyChanger;
		/// <summary>
		/// The article which this one gets technical data from
		/// </summary>
		public int GhostPointerToArticleID;

		/* Other fields */

		/// <summary>
		/// The ProductGroup object.
		/// </summary>
		private ProductGroup.ProductGroup _productGroup;

		/// <summary>
		/// The vap motors.
		/// </summary>
		private VapMotor[] _vapMotors;

		/// <summary>
		/// The vap capacity data.
		/// </summary>
		private VapCapacityDataCollection _vapCapacityData;

		/// <summary>
		/// The interface values of the article.
		/// </summary>
		private InterfaceValue[] _interfaceValues;

		/// <summary>
		/// The ProposalText Textresource
		/// </summary>
		private TextResource _proposalText;

		/// <summary>
		/// Page shipment volumes for this article.
		/// </summary>
		private ShipmentVolume[] _shipmentVolumes;

		/// <summary>
		/// Accessories for this article.
		/// </summary>
		private Accessory[] _accessories;

		/// <summary>
		/// The technical data values of this article.
		/// </summary>
		private TechnicalDataValue[] _technicalDataValues;

		private Article[] _predecessorArticles;
		private Article[] _successorArticles;
		/// <summary>
		/// Documentations for this article.
		/// </summary>
		private DocumentationFile[] _documentations;

		/// <summary>
		/// spareparts
		/// </summary>
		private SparePartList[] _spareparts;

		private string _threeDModelFilename;
		private int _threeDModelLicenseTextResourceID;
		private bool _productPhotoSimilar;

		/// <summary>
		/// Fq coefficients with frequency changer
		/// </summary>
		private double[] _fqWithFU = new double[7];

		/// <summary>
		/// Fp coefficients with frequency changer
		/// </summary>
		private double[] _fpWithFU = new double[7];

		/// <summary>
		/// Fq coefficients without frequency changer
		/// </summary>
		private double[] _fqWithoutFU = new double[7];

		/// <summary>
		/// Fp coefficients without frequency changer
		/// </summary>
		private double[] _fpWithoutFU = new double[7];

		#region constructors
		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public Article(IVapHost appHost)
			: base(appHost)
		{
			// The second description starts in the current user's language. Load then fills every
			// language in the collection.
			Description2Ml = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);

		}
		#endregion

		#region functions

		/// <summary>
		/// Causes the object to declare explicitly that it needs recalculation of the motor power,
		/// regardless if there was a modification to the vap motor.
		/// Probably makes sense when using optimized queries that don't fetch all lower-level items.
		/// </summary>
		public void RecalcMotorPowerFromVapMotor()
		{
			// The flag is only set here and is copied by CopyFrom.
			MustRecalcMotorPowerFromVapMotor = true;
		}


		/// <summary>
		/// Gets the technical data value for the article with the given description.
		/// </summary>
		/// <param name="desc">The technical data description</param>
		/// <returns>The TechnicalDataValue object, or null if not found.</returns>
		public TechnicalDataValue GetTechnicalDataValueByTechnicalDataDescription(TechnicalDataDescription desc)
		{
			return AppHost.DboManager.GetArticleTechnicalDataValueWithDescription(this, desc.ID);
		}

		/// <summary>
		/// Recalculates all calculated technical data values for this article.
		/// </summary>
		public void RecalcCalculatedTechnicalDataValues()
		{
			TechnicalDataValue[] tvs = AppHost.DboManager.GetTechnicalDataValuesByArticleID(ID);
			if (tvs != null)
			{
				foreach (TechnicalDataValue tdv in tvs)
				{
					tdv.RecalcCalculatedFields();
				}
			}
		}

		/// <summary>
		/// Adds a vap motor to link to the article
		/// </summary>
		/// <param name="vapMotor">The vap motor to link to the article</param>
		public void AddLinkedVapMotor(VapMotor vapMotor)
		{
			if (ToAddLinkedVapMotors == null)
			{
				ToAddLinkedVapMotors = new ArrayList();
			}
			// Only the ID is queued. Nothing is written until the linked items are saved.
			ToAddLinkedVapMotors.Add(vapMotor.ID);
		}

		/// <summary>
		/// Returns the first construction explosion image file name of the article
		/// with the given ID, or an empty string if none was found.
		/// </summary>
		/// <param name="id">The article ID</param>
		public string GetExplosionDrawingPathById(int id)
		{
			// The SQL is built by formatting the integer ID into the string. A missing row returns
			// an empty string.
			object obect = AppHost.DataQuerier.ExecuteValue(string.Format(
				"SELECT [ConstructionExplosionImageFilename1] FROM [{0}] WHERE [ID]={1}",
				TableName, id));

			if (obect != null)
			{
				return obect.ToString();
			}
			else
			{
				return string.Empty;
			}

		}

		public void AddLinkedVapCertification(CertificationType certifictionType)
		{
			if (ToAddLinkedVapCertifications == null)
			{
				ToAddLinkedVapCertifications = new ArrayList();
			}
			ToAddLinkedVapCertifications.Add(certifictionType.ID);
		}

		public void AddLinkedVapFootnote(LegendText footnote)
		{
			if (ToAddLinkedVapFootnotes == null)
			{
				ToAddLinkedVapFootnotes = new ArrayList();
			}
			ToAddLinkedVapFootnotes.Add(footnote.ID);
		}

		/// <summary>
		/// Adds a vap air cooled condenser to link to the article
		/// </summary>
		/// <param name="vapAirCooledCondenser">The vap air cooled condenser to link to the article</param>
		public void AddLinkedVapAirCooledCondenser(VapAirCooledCondenser vapAirCooledCondenser)
		{
			if (ToAddLinkedVapAirCooledCondensers == null)
			{
				ToAddLinkedVapAirCooledCondensers = new ArrayList();
			}
			ToAddLinkedVapAirCooledCondensers.Add(vapAirCooledCondenser.ID);
		}

		/// <summary>
		/// Removes a vap motor to link from the article
		/// </summary>
		/// <param name="vapMotor">The vap motor to remove from the article</param>
		public void RemoveLinkedVapMotor(VapMotor vapMotor)
		{
			if (ToRemoveLinkedVapMotors == null)
			{
				ToRemoveLinkedVapMotors = new ArrayList();
			}
			ToRemoveLinkedVapMotors.Add(vapMotor.ID);
		}

		public void RemoveLinkedVapCertification(CertificationType certifictionType)
		{
			if (ToRemoveLinkedVapCertifications == null)
			{
				ToRemoveLinkedVapCertifications = new ArrayList();
			}
			ToRemoveLinkedVapCertifications.Add(certifictionType.ID);
		}


		public void RemoveLinkedVapFootnote(LegendText footnote)
		{
			if (ToRemoveLinkedVapFootnotes == null)
			{
				ToRemoveLinkedVapFootnotes = new ArrayList();
			}
			ToRemoveLinkedVapFootnotes.Add(footnote.ID);
		}

		/// <summary>
		/// Removes a vap air cooled condenser from this article
		/// </summary>
		/// <param name="vapAirCooledCondenser">The vap air cooled condenser to unlink from the article</param>
		public void RemoveLinkedVapAirCooledCondenser(VapAirCooledCondenser vapAirCooledCondenser)
		{
			if (ToRemoveLinkedVapAirCooledCondensers == null)
			{
				ToRemoveLinkedVapAirCooledCondensers = new ArrayList();
			}
			ToRemoveLinkedVapAirCooledCondensers.Add(vapAirCooledCondenser.ID);
		}

		/// <summary>
		/// Copy the shipment volumes from the specified article.
		/// </summary>
		/// <param name="article">the specified article, the shipment volum is copied from.</param>
		public void CopyShipmentVolumesFrom(Article article)
		{
			ShipmentVolume.CopyFromArticleToArticle(article, this, AppHost.DataQuerier);
		}

		/// <summary>
		/// Copy the Technical Data Values from the specified article.
		/// </summary>
		/// <param name="article">the specified article, the technical data values are copied from.</param>
		public void CopyTechnicalDataValuesFrom(Article article)
		{
			TechnicalDataValue.CopyFromArticleToArticle(article, this, AppHost.DataQuerier);
		}

		/// <summary>
		/// Copy the article accessories from the specified article.
		/// </summary>
		/// <param name="article">the specified article, the accessories are copied from.</param>
		public void CopyAccessoriesFrom(Article article)
		{
			Accessory.CopyFromArticleToArticle(article, this, AppHost.DataQuerier);
		}

		public override string ToString()
		{
			return Description1 + " (" + PartNumber + ")";
		}

		/// <summary>
		/// This function is used by the TechnicalDataValue objects to
		/// substitute placeholders with the actual value e.g. in formulas.
		/// </summary>
		/// <param name="value">value-expression containing placeholders</param>
		/// <param name="getViewValue">Function that resolves placeholders names into view values</param>
		/// <returns>value-expression containing values in place of placeholders</returns>
		public string ReplacePlaceholders(string value, Func<string, object> getViewValue)
		{
			var res = value;

            // Motor selection
            double motorFrequency = ConvertHelper.ToDouble(getViewValue("SelectedMotorFrequency"));
            // Only a frequency of exactly 50 selects Pmax50. Any other value, including a missing
            // one converted to 0, uses Pmax60. "N1" formats one decimal place using the current
            // culture.
            res = res.Replace("{Pmax}", motorFrequency == 50 ? Pmax50.ToString("N1") : Pmax60.ToString("N1"));			
			return res;
		}

		public void DeleteTechnicalDataValueWithTechnicalDataDescription(TechnicalDataDescription tdd)
		{
			AppHost.DataQuerier.ExecuteNonQuery(string.Format(
				@"EXECUTE [DeleteTechnicalDataValueWithTechnicalDataDescription]
					@ArticleID={0},
					@TechnicalDataDescriptionID={1}", ID, tdd.ID));
		}


		/// <summary>
		/// Gets the TechnicalDataValue object with the given
		/// technical data description.
		/// </summary>
		public TechnicalDataValue GetTechnicalDataValueWithTechnicalDataDescription(TechnicalDataDescription tdd)
		{
			DataRow row = AppHost.DataQuerier.ExecuteRow(string.Format(
				@"EXECUTE [GetTechnicalDataValueWithTechnicalDataDescription]
					@ArticleID={0},
					@TechnicalDataDescriptionID={1}", ID, tdd.ID));
			if (row == null)
			{
				return null;
			}

			TechnicalDataValue result = new TechnicalDataValue(AppHost);
			result.Load(row);
			// A row that loads as an empty object is treated the same as no row.
			if (result.IsEmpty)
			{
				return null;
			}

			return result;
		}


		public InterfaceValue GetInterfaceValueWithInterfaceTypeID(int tdd)
		{
			DataRow row = AppHost.DataQuerier.ExecuteRow(string.Format(
				@"EXECUTE [GetInterfaceValueWithInterfaceDescription]
					@ArticleID={0},
					@InterfaceTypeID={1}", ID, tdd));
			if (row == null)
			{
				return null;
			}

			InterfaceValue result = new InterfaceValue(AppHost);
			result.Load(row);
			if (result.IsEmpty)
			{
				return null;
			}

			return result;
		}

		/// <summary>
		/// Gets the shipment volume for a shipment textblock
		/// </summary>
		/// <param name="tdd">The id of the shipment volume textblock</param>
		/// <returns>The shipment volume</returns>
		public ShipmentVolume GetShipmentVolumeWithShipmentTextBlock(int tdd)
		{
			DataRow row = AppHost.DataQuerier.ExecuteRow(string.Format(
				@"EXECUTE [GetShipmentVolumeWithShipmentTextBlock]
					@ArticleID={0},
					@ShipmentVolumeTextBlockID={1}", ID, tdd));
			if (row == null)
			{
				return null;
			}

			ShipmentVolume result = new ShipmentVolume(AppHost);
			result.Load(row);
			if (result.IsEmpty)
			{
				return null;
			}

			return result;
		}

		/// <summary>
		/// Gets the accessory for an accessory textblock
		/// </summary>
		/// <param name="tdd">The id of the acceosory textblock</param>
		/// <returns>The accessory</returns>
		public Accessory GetAccessoryTextWithAccessoryTextBlock(int tdd)
		{
			DataRow row = AppHost.DataQuerier.ExecuteRow(string.Format(
				@"EXECUTE [GetAccessoryTextWithAccessoryTextBlock]
					@ArticleID={0},
					@AccessoryTextBlockID={1}", ID, tdd));
			if (row == null)
			{
				return null;
			}

			Accessory result = new Accessory(AppHost);
			result.Load(row);
			if (result.IsEmpty)
			{
				return null;
			}

			return result;
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets/sets the product small image filename
		/// 
		/// On setting the filename, it is stored in the database
		/// by the next database operation performed on the article.
		/// </summary>		
		public string ImageFilename
		{
            get
            {
                return _imageFilename;
            }
            set
            {
                this.AppHost.Loggger.LogWarning($"About to set image file name for article '{this}' from '{_imageFilename ?? string.Empty}' to '{value ?? string.Empty}'.");
                this._imageFilename = value;
            }
        }

        public override void Delete()
		{
			if (!IsEmpty)
			{
				// An article that was never saved is not deleted. Linked mapping rows are not
				// touched here.
				AppHost.DataQuerier.ExecuteNonQuery(string.Format(
					@"DELETE FROM [{0}] WHERE [ID]={1}", TableName, ID));
			}
		}

		/* Functions */
		private void UpdateGhostLinkedArticles()
		{
			// Each ghost that points at this article gets a full copy of its data and is stored
			// immediately, one database write per ghost.
			Article[] ghostArticles = GhostLinkedArticles;
			if (ghostArticles != null)
			{
				foreach (Article ghostArticle in ghostArticles)
				{
					DoUpdateGhostLinkedArticle(ghostArticle);
				}
			}
		}

		private void DoUpdateGhostLinkedArticle(Article articleToUpdate)
		{
			// Store attributes specific to ghost articles
			int ghostID = articleToUpdate.ID;
			int ghostOrderPosition = articleToUpdate.OrderPosition;
			int ghostProductGroupID = articleToUpdate.ProductGroupID;
			int ghostPointerToArticleID = articleToUpdate.GhostPointerToArticleID;
			// CopyFrom overwrites the ID and every other column with this article's values. The
			// four ghost-specific values saved above are written back afterwards, so the ghost
			// keeps its own identity, position, group and pointer before it is stored.
			articleToUpdate.CopyFrom(this);
			// Restore settings specific to ghost articles
			articleToUpdate._id = ghostID;
			articleToUpdate.OrderPosition = ghostOrderPosition;
			articleToUpdate.ProductGroupID = ghostProductGroupID;
			articleToUpdate.GhostPointerToArticleID = ghostPointerToArticleID;
			articleToUpdate.Store();
		}

		public VapRefrigerant RefrigerantForStoringCertificates
		{
			set { refrigerantForStoringCertificates = value; }
		}


		public VapRefrigerant RefrigerantForStoringFootnotes
		{
			set { refrigerantForStoringFootnotes = value; }
		}

		public Article[] GhostLinkedArticles
		{
			get
			{
				DataTable dataTable = AppHost.DataQuerier.ExecuteTable("GetArticlesThatGhostLinkToArticle", AppHost.DataQuerier.CreateParameterCollection(
					AppHost.DataQuerier.CreateParameter("@ArticleID", ID)));

				if (dataTable == null)
				{
					return null;
				}
				else
				{
					var sortedList = new System.Collections.Generic.List<Article>(dataTable.Rows.Count);
					foreach (DataRow row in dataTable.Rows)
					{
						Article art = new Article(AppHost);
						art.Load(row);
						if (!art.IsEmpty)
						{
							sortedList.Add(art);
						}
					}

					if (sortedList.Count > 0)
					{

						// The list sort uses CompareTo, so ghosts come back in group, position and
						// description order.
						sortedList.Sort();

						return sortedList.ToArray();
					}
					else
					{
						return null;
					}
				}

			}
		}

		public bool HasBaseArticle
		{
			get
			{
				return (BaseArticleID > 0);
			}
		}

		public bool HasSatelliteArticle
		{
			get
			{
				return (SatelliteArticleID > 0);
			}
		}

		/// <summary>
		/// Determines whether the article itself or the referenced article of
		/// the BaseArticle has vap data associated.
		/// </summary>
		public bool HasVapDataAssociated
		{
			get
			{
				if (UseBaseArticleVapData)
				{
					Article ba = BaseArticle;
					return (ba == null || ba.IsEmpty);
				}
				return true;
			}
		}

        public ProductGroup.ProductGroup ProductGroup
        {
            // The group is loaded once on the first read and cached. The setter changes
            // ProductGroupID and drops the cached group.
            get { return _productGroup ?? (_productGroup = AppHost.DboManager.GetProductGroupByID(ProductGroupID)); }
            set
            {
                _productGroup = null;
                if (value == null)
                    ProductGroupID = 0;
                else
                    ProductGroupID = value.ID;
            }
        }


		/// <summary>
		/// Returns the article display name depending on the user
		/// settings, selected refrigerant, and appends the revision
		/// key (if exists)
		/// </summary>
		/// <param name="refrigerant">the currently selected refrigerant</param>
		public string GetEffectiveDisplayName(string refrigerant)
		{
			// The suffixed name from Description1X is used only for refrigerants listed in
			// RefrigerantsWithTitleSuffix.
			var displayName = (!string.IsNullOrEmpty(refrigerant) && AppHost.Settings.RefrigerantsWithTitleSuffix.Contains(refrigerant)
				? Description1X
				: Description1);

			if (!string.IsNullOrEmpty(RevisionKey))
			{
                // The revision text is built from the resource for the revision key type, a fixed
                // label, and the key itself. An empty key leaves the name as it is.
                return displayName + $" ({AppHost.ResMan["Vap.General.RevisionKeyType_" + RevisionKeyType]} {AppHost.ResMan["Vap.General.RevisionKeyPart1"]} {RevisionKey})";
			}
		    return displayName;
		}


		public ArticleCategory ArticleCategory
		{
			// The category is cached after the first read, while IsInDefaultArticleCategory
			// queries it again on every call.
			get { return _articleCategory ?? (_articleCategory = AppHost.DboManager.GetArticleCategoryByID(ArticleCategoryID)); }
		}


		public bool IsInDefaultArticleCategory
		{
			get
			{
				ArticleCategory category = AppHost.DboManager.GetArticleCategoryByID(ArticleCategoryID);
				// A category that is missing or empty counts as the default category.
				return (category == null || category.IsEmpty || category.IsDefaultCategory);
			}
		}


		public bool IsXArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				string desc = Description1X.ToLower();
				if (desc.IndexOf("xx") >= 0)
				{
					return true;
				}
				return false;
			}
		}

		public bool IsSArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().EndsWith("S") == true;
				}
			}
		}



		/// <summary>
		/// Returns whether for article Verdichtungsendtemperatur shd be hidden or not
		/// </summary>
		public bool EnableVerdichtungsendtemperatur
		{
			get
			{
				// Compressor end temperature is hidden for HA articles that are not CO2 T, for
				// duplex HA, SHA, HGZ, SHGZ and FZ articles.
				bool hide = ((IsHAArticle && !IsCO2TArticle) || (IsDhaArticle || IsShaArticle || IsHgzArticle || IsSHGZArticle)
					|| IsFZArticle);
				return !hide;
			}
		}


		public string Description1
		{
			get
			{
				// Every occurrence of "SERVICE" is removed and the result trimmed. For example,
				// "HGX34 SERVICE" becomes "HGX34". The store uses this cleaned value, so the
				// marker is lost once the article is saved.
				return _description1?.Replace("SERVICE", string.Empty).Trim();
			}
			set { _description1 = value; }

		}

		public string Description1X
		{
			get
			{
				// Using regular expressions, insert the global tile prefix
				// into the description
				Regex r = new Regex("^([a-zA-Z-]+)([\\d]+)(.*)$");
				Match m = r.Match(Description1);
				if (r.IsMatch(Description1))
				{
					if (!m.Groups[1].Value.EndsWith(AppHost.Settings.TitleSuffix))
					{
						return m.Groups[1] + AppHost.Settings.TitleSuffix + m.Groups[2] + m.Groups[3];
					}
				}
				// If no prefix was inserted, use the default value
				return Description1;
			}

		}


		/// <summary>
		/// Gets all footnote legend texts.
		/// They are not sorted in any manner.
		/// </summary>
		/// <param name="r">The refrigerant (not used)</param>
		/// <returns>An array of LegendText objects, or null if none was found.</returns>
		public LegendText[] GetFootnoteTypes(VapRefrigerant r)
		{
			DataTable dataTable = AppHost.DataQuerier.ExecuteTable(string.Format(
				@"EXECUTE [GetFootnotes]"));

			if (dataTable == null)
			{
				return null;
			}
			else
			{
				ArrayList selected = new ArrayList();
				foreach (DataRow row in dataTable.Rows)
				{
					LegendText ct = new LegendText(AppHost);
					ct.Load(row);
					if (!ct.IsEmpty)
					{
						selected.Add(ct);
					}
				}

				if (selected.Count > 0)
				{
					return (LegendText[])selected.ToArray(typeof(LegendText));
				}
				else
				{
					return null;
				}
			}
		}


		public VapCapacityDataCollection VapCapacityData
		{
			get
			{
				// With UseBaseArticleVapData set, the value comes from the base article, and this
				// article's own cache is never filled. A missing base article then fails on the
				// member access.
				if (UseBaseArticleVapData)
				{
					return BaseArticle.VapCapacityData;
				}
				return _vapCapacityData ?? (_vapCapacityData = new VapCapacityDataCollection(AppHost.DboManager.GetVapCapacityDataByArticleID(ID)));
			}
		}

		public VapMotor[] VapMotors
		{
			get
			{
				if (UseBaseArticleVapData)
				{
					return BaseArticle.VapMotors;
				}
				return _vapMotors ?? (_vapMotors = AppHost.DboManager.GetVapMotorsByArticleID(ID));
			}
		}

		public VapCapacityData[] VapCapacityDataByRange(VapCapacityDataRange range)
		{

			if (range == null)
			{
				return null;
			}

			DataTable dataTable = AppHost.DataQuerier.ExecuteTable(string.Format(
				@"EXECUTE [GetArticleVapCapacityDataByRange] 
					@ArticleID={0}, @RangeID={1}", ID, range.ID));

			if (dataTable == null)
			{
				return null;
			}
			else
			{
				// The query runs on every call, and nothing is cached. Both an empty table and a
				// table of only empty rows return null.
				ArrayList result = new ArrayList(dataTable.Rows.Count);
				foreach (DataRow row in dataTable.Rows)
				{
					VapCapacityData o = new VapCapacityData(AppHost);
					o.Load(row);
					if (!o.IsEmpty)
					{
						result.Add(o);
					}
				}

				if (result.Count > 0)
				{
					return (VapCapacityData[])result.ToArray(typeof(VapCapacityData));
				}
				else
				{
					return null;
				}
			}
		}

		public VapMotor[] LinkedVapMotors
		{
			get
			{
				ArrayList certifications = new ArrayList();

				DataTable dataTable = AppHost.DataQuerier.ExecuteTable(string.Format(
					@"EXECUTE [GetArticleVapMotors] 
					@ArticleID={0}", ID));

				if (dataTable != null)
				{
					foreach (DataRow row in dataTable.Rows)
					{
						VapMotor motor = new VapMotor(AppHost);
						motor.Load(row);
						if (!motor.IsEmpty)
						{
							// skip defaults that are also removed
							bool add = true;
							// A link read from the database is hidden when it is queued for
							// removal, unless it is also queued for addition. In that case it
							// stays, which shows what the user sees before saving.
							if (ToRemoveLinkedVapMotors?.IndexOf(motor.ID) >= 0)
							{
								// ... unless they are also added
								if (ToAddLinkedVapMotors == null || ToAddLinkedVapMotors.IndexOf(motor.ID) < 0)
								{
									add = false;
								}
							}
							if (add)
							{
								certifications.Add(motor);
							}
						}
					}
				}
				// check all motors to add
				if (ToAddLinkedVapMotors != null)
				{
					// Queued motor IDs that are not already in the list are loaded and appended
					// after the database rows. A queued ID that is already present is skipped, so
					// each motor appears once.
					foreach (int motorID in ToAddLinkedVapMotors)
					{
						// skip motors to add if they are already read from database
						bool found = false;
						foreach (VapMotor motor in certifications)
						{
							if (motor.ID == motorID)
							{
								// ... unless they are also removed
								if (ToRemoveLinkedVapMotors == null || ToRemoveLinkedVapMotors.IndexOf(motorID) < 0)
								{
									found = true;
									break;
								}
							}
						}
						if (found)
						{
							continue;
						}
						// GetVapMotorByID must return an object here, because IsEmpty is read
						// without a null check.
						VapMotor vapMotor = AppHost.DboManager.GetVapMotorByID(motorID);

						if (!vapMotor.IsEmpty)
						{

							certifications.Add(vapMotor);
						}
					}
				}
				if (certifications.Count > 0)
				{
					return (VapMotor[])certifications.ToArray(typeof(VapMotor));
				}
				else
				{
					return null;
				}
			}
		}

		public VapAirCooledCondenser[] LinkedVapAirCooledCondensers
		{
			get
			{
				ArrayList vapAirCooledCondensers = new ArrayList();

				DataTable dataTable = AppHost.DataQuerier.ExecuteTable(string.Format(
					@"EXECUTE [GetArticleVapAirCooledCondensers] 
					@ArticleID={0}", ID));

				if (dataTable != null)
				{
					foreach (DataRow row in dataTable.Rows)
					{
						VapAirCooledCondenser vapAirCooledCondenser = new VapAirCooledCondenser(AppHost);
						vapAirCooledCondenser.Load(row);
						if (!vapAirCooledCondenser.IsEmpty)
						{
							// skip defaults that are also removed
							bool add = true;
							if (ToRemoveLinkedVapAirCooledCondensers?.IndexOf(vapAirCooledCondenser.ID) >= 0)
							{
								// ... unless they are also added
								if (ToAddLinkedVapAirCooledCondensers == null || ToAddLinkedVapAirCooledCondensers.IndexOf(vapAirCooledCondenser.ID) < 0)
								{
									add = false;
								}
							}
							if (add)
							{
								vapAirCooledCondensers.Add(vapAirCooledCondenser);
							}
						}
					}
				}
				// check all condensers to add
				if (ToAddLinkedVapAirCooledCondensers != null)
				{
					// This is the same merge rule as for motors. Condensers are loaded directly by
					// ID instead of through the DBO manager.
					foreach (int vapAirCooledCondenserID in ToAddLinkedVapAirCooledCondensers)
					{
						// skip condensers to add if they are already read from database
						bool found = false;
						foreach (VapAirCooledCondenser vapAirCooledCondenser in vapAirCooledCondensers)
						{
							if (vapAirCooledCondenser.ID == vapAirCooledCondenserID)
							{
								// ... unless they are also removed
								if (ToRemoveLinkedVapAirCooledCondensers == null || ToRemoveLinkedVapAirCooledCondensers.IndexOf(vapAirCooledCondenserID) < 0)
								{
									found = true;
									break;
								}
							}
						}
						if (found)
						{
							continue;
						}
						VapAirCooledCondenser motor = new VapAirCooledCondenser(AppHost);
						motor.Load(vapAirCooledCondenserID);

						if (!motor.IsEmpty)
						{

							vapAirCooledCondensers.Add(motor);
						}
					}
				}
				if (vapAirCooledCondensers.Count > 0)
				{
					return (VapAirCooledCondenser[])vapAirCooledCondensers.ToArray(typeof(VapAirCooledCondenser));
				}
				else
				{
					return null;
				}
			}
		}



		public Article BaseArticle
		{
			get
			{

				return AppHost.DboManager.GetArticleByID(BaseArticleID);
			}
			set
			{
				// A null or empty article clears the link by setting the ID to 0, which
				// HasBaseArticle treats as no base article.
				if ((value == null) || value.IsEmpty)
				{
					BaseArticleID = 0;
				}
				else
				{
					BaseArticleID = value.ID;
				}
			}
		}


		public Article SatelliteArticle
		{
			get
			{

				return AppHost.DboManager.GetArticleByID(SatelliteArticleID);
			}
			set
			{
				if ((value == null) || value.IsEmpty)
				{
					SatelliteArticleID = 0;
				}
				else
				{
					SatelliteArticleID = value.ID;
				}
			}
		}




		/// <summary>
		/// Gets or sets the user which released the article last.
		/// Both properties load and save their data from/to the 
		/// LastReleasedBy string field.
		/// </summary>
		public User LastReleasedByUser
		{
			get
			{
				return AppHost.DboManager.GetUserByLoginName(LastReleasedBy);
			}
			set
			{
				if (value != null && !value.IsEmpty)
				{
					// A null or empty user leaves the stored login name unchanged.
					LastReleasedBy = value.LoginName;
				}
			}
		}

		public string Description2
		{
			get
			{
				return Description2Ml.GetString(AppHost.Settings.DefaultLanguage);
			}
		}

		public TechnicalDataValue[] TechnicalDataValues
		{
			get
			{
				return _technicalDataValues ?? (_technicalDataValues = AppHost.DboManager.GetTechnicalDataValuesByArticleID(ID));
			}
		}

		public TechnicalDataValue GetTechnicalDataValueWithObjectID(string objectID)
		{
			return AppHost.DboManager.GetArticleTechnicalDataValueWithObjectID(this, objectID);
		}

		public InterfaceValue[] InterfaceValues
		{
			get
			{
				return _interfaceValues ?? (_interfaceValues = AppHost.DboManager.InterfaceValuesByArticleID(ID));
			}
		}

		/// <summary>
		/// Page shipment volumes for this article.
		/// </summary>
		/// <returns>A collection containing Shipmentvolume objects or
		/// null if none were found.</returns>
		public ShipmentVolume[] ShipmentVolumes
		{
			get
			{

				return _shipmentVolumes ?? (_shipmentVolumes = AppHost.DboManager.GetShipmentVolumesByArticleID(ID));
			}
		}

		/// <summary>
		/// Accessories for this article.
		/// </summary>
		/// <returns>A collection containing Accessory objects or
		/// null if none were found.</returns>
		public Accessory[] Accessories
		{
			get
			{

				return _accessories ?? (_accessories = AppHost.DboManager.GetAccessoriesByArticleID(ID));
			}
		}

		/// <summary>
		/// Documentations for this article.
		/// </summary>
		/// <returns>A collection containing DocumentationFile objects or
		/// null if none were found.</returns>
		public DocumentationFile[] DocumentationFiles
		{
			get
			{
				return _documentations ?? (_documentations = AppHost.DboManager.GetDocumentationFiles(ID));
			}
		}

		/// <summary>
		/// Spare parts list
		/// </summary>
		/// <returns>A collection containing sparepartslist objects or.
		/// null if none were found.</returns>
		public SparePartList[] SparePartsList
		{
			get { return _spareparts ?? (_spareparts = AppHost.DboManager.GetSparePartsList(ID)); }
		}

		/// <summary>
		/// Is this article modified?
		/// <p>Used to force recalculation of the calculated values, even if
		/// modification of the lower-level items wasn't detected.</p>
		/// </summary>
		public bool IsModified
		{
			get { return _isModified; }
			set { _isModified = value; }
		}

		public bool IsProductImageMissing
		{
			get
			{
				return string.IsNullOrEmpty(_imageFilename);
			}
		}

		public bool AreReferencedImagesMissing
		{
			get
			{
				// Only the product image is checked. The path is the configured folder with the
				// file name appended.
				Hashtable sizes = new Hashtable
				{
					[_imageFilename ?? string.Empty] =AppHost.Settings.ArticleImagesPath +_imageFilename

				};
				foreach (string key in sizes.Keys)
				{
					if (!string.IsNullOrEmpty(key))
					{
						string size = sizes[key] as string;
						// An empty file name counts as not referenced rather than missing.
						if (!string.IsNullOrEmpty(size) && !FileHelper.SafeFileExists(size))
						{
							return true;
						}
					}
				}

				return false;
			}
		}


		private static string formatDateTime(DateTime dt)
		{
			// The output depends on the current culture's short date and long time formats.
			return dt.ToShortDateString() + " " + dt.ToLongTimeString();
		}

		/// <summary>
		/// Returns the format date time for the last modify
		/// </summary>
		public string FormattedLastModifiedAt
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns the formatted date time for the last release date
		/// </summary>
		public string FormattedLastReleasedAt
		{
			get
			{
				return formatDateTime(LastReleasedAt);
			}
		}

		/// <summary>
		/// Returns the formatted date time for the last import
		/// </summary>
		public string FormattedLastImportedAt
		{
			get
			{
				return formatDateTime(LastImportedAt);
			}
		}

		public string VisibilityString
		{
			get
			{
				string result = string.Empty;
				if (IsVisibleInternet)
				{
					// The letters appear in this fixed order. For example, an article visible on
					// the internet and in VAP but not in print gives "IV".
					result += "I";
				}
				if (IsVisiblePrintedCatalogue)
				{
					result += "P";
				}
				if (IsVisibleVap)
				{
					result += "V";
				}
				return result;
			}
		}

		public Article EffectiveGhostLinkedArticle
		{
			get
			{
				if (IsGhostArticle)
				{
					if (GhostPointerToArticle == null)
					{
						return this;
					}
					else
					{
						// The pointer chain is followed until a non-ghost or an unresolved pointer
						// is reached. A ghost whose target cannot be loaded stands for itself.
						return GhostPointerToArticle.EffectiveGhostLinkedArticle;
					}
				}
				else
				{
					return this;
				}
			}
		}

		public Article EffectiveVapArticle
		{
			get
			{
				if (!HasVapDataAssociated)
				{
					Article ba = BaseArticle;
					// The base article is used only if it exists and reports VAP data of its own.
					// Otherwise this article is returned.
					return ba != null && ba.HasVapDataAssociated ? ba : this;
				}
				return this;
			}
		}



		public Article[] BaseArticleForArticles
		{
			get
			{
				DataTable dataTable = AppHost.DataQuerier.ExecuteTable(string.Format(
					@"EXECUTE [GetArticlesBeingBaseArticleFor] 
					@ArticleID={0}", ID));

				if (dataTable == null)
				{
					return null;
				}
				else
				{
					ArrayList articles = new ArrayList(dataTable.Rows.Count);
					foreach (DataRow row in dataTable.Rows)
					{
						Article o = new Article(AppHost);
						o.Load(row);
						if (!o.IsEmpty)
						{
							articles.Add(o);
						}
					}

					if (articles.Count > 0)
					{

						articles.Sort();

						return (Article[])articles.ToArray(typeof(Article));
					}
					else
					{
						return null;
					}
				}
			}
		}

		public bool IsGhostArticle
		{
			get
			{
				if (GhostPointerToArticleID <= 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		public GhostArticleState GhostArticleState
		{
			get
			{
				if (IsGhostArticle)
				{
					return GhostArticleState.Ghost;
				}
				else
				{
					return GhostArticleState.Real;
				}
			}
		}


		public Article GhostPointerToArticle
		{
			get
			{
				return AppHost.DboManager.GetArticleByID(GhostPointerToArticleID);
			}
			set
			{
				if (value == null)
					GhostPointerToArticleID = 0;
				else
					GhostPointerToArticleID = value.ID;
			}

		}


		public bool HasPredecessorArticles
		{
			get
			{
				// PredecessorArticles is loaded and cached on the first use, so calling this
				// property triggers the query.
				return PredecessorArticles != null && PredecessorArticles.Length > 0;
			}
		}

		public Article[] PredecessorArticles
		{
			get { return _predecessorArticles ?? (_predecessorArticles = AppHost.DboManager.GetPredecessorArticles(this)); }
		}

		public bool HasSuccessorArticles
		{
			get
			{
				return SuccessorArticles != null && SuccessorArticles.Length > 0;
			}
		}
		public Article[] SuccessorArticles
		{
			get { return _successorArticles ?? (_successorArticles = AppHost.DboManager.GetSuccessorArticles(this)); }
		}

		/// <summary>
		/// Copies the images to this object
		/// </summary>
		public void CopyImagesFrom(Article article)
		{
			_imageFilename = article._imageFilename;
			WebImageSmallFilename = article.WebImageSmallFilename;
			WebImageLargeFilename = article.WebImageLargeFilename;
		}

		/// <summary>
		/// Copies the measurement images to this object
		/// </summary>
		public void CopyMeasurementImagesFrom(Article article)
		{
			ConstructionMeasurementImageFilenames = DeepClone(article.ConstructionMeasurementImageFilenames)
				as string[];

			WebConstructionMeasurementImageFilenames = DeepClone(article.WebConstructionMeasurementImageFilenames)
				as string[];
		}

		/// <summary>
		/// Copies the product images to this object
		/// </summary>
		public void CopyProductImagesFrom(Article article)
		{
			ConstructionProductImageFilenames = DeepClone(article.ConstructionProductImageFilenames)
				as string[];

			WebConstructionProductImageFilenames = DeepClone(article.WebConstructionProductImageFilenames)
				as string[];
		}

		/// <summary>
		/// Copies the exploded images to this object.
		/// </summary>
		public void CopyExplosionImagesFrom(Article article)
		{
			ConstructionExplosionImageFilenames = DeepClone(article.ConstructionExplosionImageFilenames)
				as string[];
			WebConstructionExplosionImageFilenames = DeepClone(article.WebConstructionExplosionImageFilenames)
				as string[];
		}


		/// <summary>
		/// Indicates whether the description starts with F
		/// </summary>
		public bool IsFArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().StartsWith("F") == true;
				}
			}
		}

		/// <summary>
		/// Indicates whether the description starts with FK
		/// </summary>
		public bool IsFKArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().StartsWith("FK") == true;
				}
			}
		}

		public bool IsFK_TKArticle
		{
			get
			{
				return IsFKArticle && (Description1.ToUpper().EndsWith("TK"));
			}
		}

		public bool IsFK_NArticle
		{
			get
			{
				return IsFKArticle && (Description1.ToUpper().EndsWith("N"));
			}
		}


		/// <summary>
		/// Indicates whether this is a SFD article
		/// used to determine weather SFD is Open motor type or not.
		///  PSL-195, PSL-217, Semi open motor types
		/// </summary>
		public bool IsSFDArticle
		{
			get
			{
				return Description1.ToUpper().StartsWith("SFD");
			}
		}

		public bool IsAirCooledCondensingUnit
		{
			get
			{
				// This holds for any name starting with "S" and ending with "L", so it also
				// includes the SHA and SHG L variants.
				return Description1?.ToUpper().StartsWith("S") == true && Description1.ToUpper().EndsWith("L");
			}
		}


        public bool IsAirCooledCondensingUnit4
        {
            get
            {
                if (Description1 == null) return false;

                // matches SHAx4, SHAx4-s, SHGx4, SHGx4-s as well as SHAX4, SHAX4-s, SHGX4 and SHGX4-s
                var reg = "^SH(A|G)X?4";
                // The check ignores case and only looks at the start of the name. "SHA4" and
                // "shgx4-s" match, while "SHB4" does not.
                return Regex.IsMatch(Description1, reg, RegexOptions.IgnoreCase);
            }
        }

		public bool IsHG84Article
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					// This holds when the name starts with "HG" and contains "8/4" anywhere.
					return Description1?.ToUpper().StartsWith("HG") == true && !(Description1.ToUpper().IndexOf("8/4") < 0);
				}
			}
		}



		public bool IsDuplexArticle
		{
			get
			{
				return IsDhaArticle || IsDhgArticle;
			}
		}

		public bool IsDhaArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().StartsWith("DHA") == true;
				}
			}
		}

		public bool IsHAArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1 != null && (Description1.ToUpper().StartsWith("HA") || Description1.ToUpper().StartsWith("UL-HA"));
				}
			}
		}

		public bool IsHGArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1 != null && (Description1.ToUpper().StartsWith("HG") || Description1.ToUpper().StartsWith("EX-HG") ||
					Description1.ToUpper().StartsWith("UL-HG"));
				}
			}
		}

		public bool IsHG4Article
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					// The name must start with "HG" and end with "-4" or "-4 S". A name ending in
					// "-4S" does not match.
					return Description1 != null && (Description1.ToUpper().StartsWith("HG") && (Description1.ToUpper().EndsWith("-4") || Description1.ToUpper().EndsWith("-4 S")));
				}
			}
		}

		public bool IsDhgArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().StartsWith("DHG") == true;
				}
			}
		}

		public bool IsShaArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().StartsWith("SHA") == true;
				}
			}
		}

		public bool IsShaRUArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().StartsWith("SHA") == true && Description1.ToUpper().EndsWith("RU");
				}
			}
		}

		public bool IsShaLArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().StartsWith("SHA") == true && Description1.ToUpper().EndsWith("L");
				}
			}
		}

		public bool IsShgArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().StartsWith("SHG") == true;
				}
			}
		}

		public bool IsShgRUArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().StartsWith("SHG") == true && Description1.ToUpper().EndsWith("RU");
				}
			}
		}

		public bool IsShgLArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{

					return Description1?.ToUpper().StartsWith("SHG") == true && Description1.ToUpper().EndsWith("L");
				}
			}
		}

		public bool IsShgPBArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().StartsWith("SHG") == true && Description1.ToUpper().EndsWith("PB");
				}
			}
		}

		public bool IsSHGZArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1 != null && Description1.ToUpper().StartsWith("SHGZ");
				}
			}
		}

		public bool IsHgCo2Article
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1 != null && (Description1.ToUpper().StartsWith("HG") || Description1.ToUpper().StartsWith("UL-HG")) && Description1.ToUpper().Contains("CO2");
				}
			}
		}

		public bool IsHaCo2Article
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1 != null && Description1.ToUpper().StartsWith("HA") && Description1.ToUpper().Contains("CO2");
				}
			}
		}

		public bool IsRkCo2Article
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1 != null && Description1.ToUpper().StartsWith("RK") && Description1.ToUpper().Contains("CO2");
				}
			}
		}

		public bool IsCO2TArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1 != null && Description1.ToUpper().Contains("CO2 T");
				}
			}
		}

		public bool Is2PolAKArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Is2PolCompressor && Description1 != null && Description1.ToUpper().EndsWith("A K");
				}
			}
		}

		public bool IsR134aArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1 != null && Description1.ToUpper().EndsWith("R134A");
				}
			}
		}

		public CompressorType CompressorType
		{
			get
			{
				if (ProductGroup != null && ProductGroup.ArticleType.IsCompressor)
				{
					// Within compressor groups, any name containing "CO2 T" counts as
					// transcritical, and every other compressor as subcritical. Articles outside
					// compressor groups are none.
					if (!string.IsNullOrEmpty(Description1) && Description1.ToUpper().Contains("CO2 T"))
					{
						return CompressorType.transcritical;
					}
					return CompressorType.subcritical;
				}
				return CompressorType.none;
			}
		}

		public bool IsHgzArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().StartsWith("HGZ") == true;
				}
			}
		}

		public bool IsHgR407cArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					// An HG with r407c
					return Description1?.ToUpper().StartsWith("HG") == true && Description1.ToUpper().EndsWith("R407C");
				}
			}
		}

		public bool IsHgR410aArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					// An HG with r410a
					return Description1?.ToUpper().StartsWith("HG") == true && Description1.ToUpper().EndsWith("R410A");
				}
			}
		}


		public bool IsFZArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().StartsWith("FZ") == true;
				}
			}
		}

		public bool IsFdkArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().StartsWith("FDK") == true;
				}
			}
		}

		/// <summary>
		/// Indicates whether the article has CO2 in the description
		/// </summary>
		public bool IsCO2Article
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1 != null && Description1.ToUpper().Contains("CO2");
				}
			}
		}

		public bool IsAggregate
		{
			get
			{
				return ProductGroup?.ArticleType?.IsAggregate == true;
			}
		}

		public bool IsOpenCompressor
		{
			get
			{
				// FK, FZ and FDK names also start with "F", so IsFArticle already covers them. SFD
				// is the addition here.
				return (IsFArticle || IsFKArticle || IsFZArticle || IsSFDArticle);
			}
		}

		public bool IsSingleStageCompressor
		{
			get
			{
				return !IsHgzArticle && !IsFZArticle && !IsSHGZArticle;
			}
		}



		/// <summary>
		/// Returns whether the article family is HGZ, FZ, SHGZ
		/// </summary>
		public bool IsTwoStageCompressor
		{
			get
			{
				// Single stage is exactly the complement of this check, and both rely on the same
				// three prefixes.
				return IsHgzArticle || IsFZArticle || IsSHGZArticle;
			}
		}


		public bool Is2PolCompressor
		{
			get
			{
				// Only names starting with "HGX34" qualify, and those ending in "R410A" or "CO2"
				// are left out.
				return Description1 != null && Description1.ToUpper().StartsWith("HGX34")
					&& !Description1.ToUpper().EndsWith("R410A") && !Description1.ToUpper().EndsWith("CO2");
			}
		}

		public bool IsNH3Article
		{
			get
			{
				return Description1 != null && Description1.ToUpper().Contains("NH3");
			}
		}

		public bool IsAtexArticle
		{
			get
			{
				return (Size.StartsWith("EX"));
			}
		}


		public bool IsHcArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().EndsWith("HC") == true;
				}
			}
		}

		public bool IsShArticle
		{
			get
			{
				if (IsEmpty)
				{
					return false;
				}
				else
				{
					return Description1?.ToUpper().StartsWith("SH") == true;
				}
			}
		}

		public double? CustomNominalMotorPowerPS
		{
			get; set;
		}

		public double? CustomNominalMotorPowerKW
		{
			get; set;
		}

		/// <summary>
		/// Gets the Fp coefficients, depending on whether a frequency changer is used.
		/// </summary>
		public double[] GetFpCoefficient(Vap.FrequencyChanger frequencyChanger)
		{
			if (UseBaseArticleVapData)
			{
				// These are the same seven coefficients that Load fills. Any frequency changer
				// other than None selects the "with FU" set.
				return frequencyChanger != Vap.FrequencyChanger.None ? BaseArticle._fpWithFU : BaseArticle._fpWithoutFU;
			}
			return frequencyChanger != Vap.FrequencyChanger.None ? _fpWithFU : _fpWithoutFU;
		}

		/// <summary>
		/// Gets the Fq coefficients, depending on whether a frequency changer is used.
		/// </summary>
		public double[] GetFqCoefficient(Vap.FrequencyChanger frequencyChanger)
		{
			if (UseBaseArticleVapData)
			{
				return frequencyChanger != Vap.FrequencyChanger.None ? BaseArticle._fqWithFU : BaseArticle._fqWithoutFU;
			}
			return frequencyChanger != Vap.FrequencyChanger.None ? _fqWithFU : _fqWithoutFU;
		}



		#endregion

		#region Properties

		/// <summary>
		/// The frequency changer enum
		/// </summary>		
		public Vap.FrequencyChanger FrequencyChanger
		{
			get
			{
				if (UseBaseArticleVapData)
				{
					return BaseArticle.FrequencyChanger;
				}
				return _frequencyChanger;
			}

			set { _frequencyChanger = value; }
		}

		/// <summary>
		/// Speed min
		/// </summary>
		public double SpeedOfRotationMin
		{
			get
			{
				if (UseBaseArticleVapData)
				{
					return BaseArticle.SpeedOfRotationMin;
				}
				return _speedOfRotationMin;
			}
			set { _speedOfRotationMin = value; }
		}

		/// <summary>
		/// Speed max
		/// </summary>
		public double SpeedOfRotationMax
		{
			get
			{
				if (UseBaseArticleVapData)
				{
					return BaseArticle.SpeedOfRotationMax;
				}
				return _speedOfRotationMax;
			}

			set { _speedOfRotationMax = value; }
		}



		/// <summary>
		/// Gets or sets the drive performance value.
		/// </summary>
		/// <value>The pmax_50.</value>
		public double Pmax50
		{
			get
			{
				if (UseBaseArticleVapData)
				{
					return BaseArticle.Pmax50;
				}
				return _pmax50;
			}
			set { _pmax50 = value; }
		}





		/// <summary>
		/// Gets or sets the drive performance in EFC operation.
		/// </summary>
		/// <value>The pmax_50-EFC.</value>
		public double PmaxEfc
		{
			get
			{
				if (UseBaseArticleVapData)
				{
					return BaseArticle.PmaxEfc;
				}
				return _pmaxEfc;
			}
			set { _pmaxEfc = value; }
		}




		/// <summary>
		/// Gets or sets the drive performance at 60Hz.
		/// </summary>
		/// <value>The pmax_60.</value>
		public double Pmax60
		{
			get
			{
				if (UseBaseArticleVapData)
				{
					return BaseArticle.Pmax60;
				}

				return _pmax60;
			}
			set { _pmax60 = value; }
		}

		public string ThreeDModelFilename
		{
			get { return _threeDModelFilename; }
			set { _threeDModelFilename = value; }
		}
		public int ThreeDModelLicenseTextResourceId
		{
			get { return _threeDModelLicenseTextResourceID; }
			set { _threeDModelLicenseTextResourceID = value; }
		}


		public bool ProductPhotoSimilar
		{
			get { return _productPhotoSimilar; }
			set { _productPhotoSimilar = value; }
		}

		public string RevisionKeyType { get; set; }

		public enum RevisionKeyTypeEnum
		{
			ab, bis
		}

		public string RevisionKey { get; set; }

		public bool HasHasRevisionKey
		{
			get { return !string.IsNullOrEmpty(RevisionKey); }
		}


		public static string VisibilitySql
		{
			get
			{
				// The test environment also shows articles flagged as visible for VAP tests.
				// Elsewhere, only the VAP flag counts.
				if (ApplicationHelper.IsTestEnvironment)
				{
					return "([Articles].[IsVisibleVap]=1 OR [Articles].[IsVisibleVapTest]=1)";
				}
				else
				{
					return "([Articles].[IsVisibleVap]=1)";
				}
			}
		}


		/// <summary>
		/// Determines if it is a hr type compressor
		/// </summary>
		public bool IsHrCompressor
		{
			get
			{
				return !IsEmpty && Description1 != null && Description1.ToUpper().StartsWith("HR");
			}
		}




		#endregion

		#region interaces
		public object Clone()
		{
			Article o = new Article(AppHost);
			o.CopyFrom(this);
			return o;
		}
		#endregion

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			Article source = (Article)o;

			// The copy also takes over the source ID, so a clone refers to the same database row
			// as the original.
			_id = source.ID;
			ArticleCategoryID = source.ArticleCategoryID;
			PartNumber = source.PartNumber;
			UseBaseArticleVapData = source.UseBaseArticleVapData;
			ProductGroupID = source.ProductGroupID;
			OrderPosition = source.OrderPosition;
			FreeText = source.FreeText;
			BaseArticleID = source.BaseArticleID;
			SatelliteArticleID = source.SatelliteArticleID;
			LastReleasedBy = source.LastReleasedBy;
			LastReleasedAt = source.LastReleasedAt;
			LastImportedAt = source.LastImportedAt;
			IsVisibleInternet = source.IsVisibleInternet;
			IsVisiblePrintedCatalogue = source.IsVisiblePrintedCatalogue;
			IsVisibleVap = source.IsVisibleVap;
			Description1 = source.Description1;
			Description2Ml = source.Description2Ml.Clone() as LanguageStringCollection;
			DrawingNumber = source.DrawingNumber;
			_imageFilename = source._imageFilename;
			ConstructionMeasurementImageFilenames = DeepClone(source.ConstructionMeasurementImageFilenames)
				as string[];
			ConstructionProductImageFilenames = DeepClone(source.ConstructionProductImageFilenames)
				as string[];
			ConstructionExplosionImageFilenames = DeepClone(source.ConstructionExplosionImageFilenames)
				as string[];
			WebImageSmallFilename = source.WebImageSmallFilename;
			WebImageLargeFilename = source.WebImageLargeFilename;
			WebConstructionMeasurementImageFilenames = DeepClone(source.WebConstructionMeasurementImageFilenames)
				as string[];
			WebConstructionProductImageFilenames = DeepClone(source.WebConstructionProductImageFilenames)
				as string[];
			WebConstructionExplosionImageFilenames = DeepClone(source.WebConstructionExplosionImageFilenames)
				as string[];
			_pmax50 = source._pmax50;
			_pmax60 = source._pmax60;
			_pmaxEfc = source._pmaxEfc;
			IsVisibleVapTest = source.IsVisibleVapTest;
			Size = source.Size;
			NominalMotorPowerPS = source.NominalMotorPowerPS;
			NominalMotorPowerKW = source.NominalMotorPowerKW;
			StrokeVolume = source.StrokeVolume;
			StrokeVolumeCCM = source.StrokeVolumeCCM;
			LowerStrokeVolume = source.LowerStrokeVolume;
			PredecessorType = source.PredecessorType;
			_speedOfRotationMin = source._speedOfRotationMin;
			_speedOfRotationMax = source._speedOfRotationMax;
			MaxInput = source.MaxInput;
			GhostPointerToArticleID = source.GhostPointerToArticleID;

			// The link queues are copied into new lists rather than shared. Queuing a change on a
			// clone therefore does not alter the original's pending changes.
			ToAddLinkedVapMotors = DeepCloneInts(source.ToAddLinkedVapMotors) as ArrayList;
			ToAddLinkedVapCertifications = DeepCloneInts(source.ToAddLinkedVapCertifications) as ArrayList;
			ToAddLinkedVapFootnotes = DeepCloneInts(source.ToAddLinkedVapFootnotes) as ArrayList;
			ToAddLinkedVapAirCooledCondensers = DeepCloneInts(source.ToAddLinkedVapAirCooledCondensers) as ArrayList;

			ToRemoveLinkedVapMotors = DeepCloneInts(source.ToRemoveLinkedVapMotors) as ArrayList;
			ToRemoveLinkedVapCertifications = DeepCloneInts(source.ToRemoveLinkedVapCertifications) as ArrayList;
			ToRemoveLinkedVapFootnotes = DeepCloneInts(source.ToRemoveLinkedVapFootnotes) as ArrayList;
			ToRemoveLinkedVapAirCooledCondensers = DeepCloneInts(source.ToRemoveLinkedVapAirCooledCondensers) as ArrayList;

			MustRecalcMotorPowerFromVapMotor = source.MustRecalcMotorPowerFromVapMotor;
			refrigerantForStoringCertificates = source.refrigerantForStoringCertificates;
			refrigerantForStoringFootnotes = source.refrigerantForStoringFootnotes;
			_proposalTextTextResourceID = source._proposalTextTextResourceID;
			_threeDModelLicenseTextResourceID = source.ThreeDModelLicenseTextResourceId;
			// This goes through the property, so when the source uses base article VAP data, the
			// base article's frequency changer is copied instead of the source's own field.
			FrequencyChanger = source.FrequencyChanger;
			_productPhotoSimilar = source.ProductPhotoSimilar;
			ThreeDModelFilename = source.ThreeDModelFilename;
			_fpWithFU = DeepClone(source._fpWithFU) as double[];
			_fpWithoutFU = DeepClone(source._fpWithoutFU) as double[];
			_fqWithFU = DeepClone(source._fqWithFU) as double[];
			_fqWithoutFU = DeepClone(source._fqWithoutFU) as double[];
			RevisionKey = source.RevisionKey;
			RevisionKeyType = source.RevisionKeyType;
		}

		public override void Load(DataRow row)
		{

			base.Load(row);

	

			if (row != null)
			{
				

				DBHelper.ReadField(out _id, row["ID"]);
				DBHelper.ReadField(out ArticleCategoryID, row["ArticleCategoryID"]);
				DBHelper.ReadField(out PartNumber, row["PartNumber"]);
				DBHelper.ReadField(out UseBaseArticleVapData, row["UseBaseArticleVapData"]);
				DBHelper.ReadField(out ProductGroupID, row["ProductGroupID"]);
				DBHelper.ReadField(out OrderPosition, row["OrderPosition"]);
				DBHelper.ReadField(out FreeText, row["FreeText"]);
				DBHelper.ReadField(out BaseArticleID, row["BaseArticleID"]);
				DBHelper.ReadField(out SatelliteArticleID, row["SatelliteArticleID"]);
				DBHelper.ReadField(out LastReleasedBy, row["LastReleasedBy"]);
				DBHelper.ReadField(out LastReleasedAt, row["LastReleasedAt"]);
				DBHelper.ReadField(out LastImportedAt, row["LastImportedAt"]);
				DBHelper.ReadField(out IsVisibleInternet, row["IsVisibleInternet"]);
				DBHelper.ReadField(out IsVisiblePrintedCatalogue, row["IsVisiblePrintedCatalogue"]);
				DBHelper.ReadField(out IsVisibleVap, row["IsVisibleVap"]);
				DBHelper.ReadField(out IsVisibleVapTest, row["IsVisibleVapTest"]);
				DBHelper.ReadField(out _description1, row["Description1"]);
				DBHelper.ReadField(out DrawingNumber, row["DrawingNumber"]);
				DBHelper.ReadField(out _imageFilename, row["ImageFilename"]);
				DBHelper.ReadField(out ConstructionMeasurementImageFilenames[0], row["ConstructionMeasurementImageFilename1"]);
				DBHelper.ReadField(out ConstructionMeasurementImageFilenames[1], row["ConstructionMeasurementImageFilename2"]);
				DBHelper.ReadField(out ConstructionMeasurementImageFilenames[2], row["ConstructionMeasurementImageFilename3"]);

				DBHelper.ReadField(out ConstructionProductImageFilenames[0], row["ConstructionProductImageFilename1"]);
				DBHelper.ReadField(out ConstructionProductImageFilenames[1], row["ConstructionProductImageFilename2"]);
				DBHelper.ReadField(out ConstructionProductImageFilenames[2], row["ConstructionProductImageFilename3"]);
				DBHelper.ReadField(out ConstructionExplosionImageFilenames[0], row["ConstructionExplosionImageFilename1"]);
				DBHelper.ReadField(out ConstructionExplosionImageFilenames[1], row["ConstructionExplosionImageFilename2"]);
				DBHelper.ReadField(out ConstructionExplosionImageFilenames[2], row["ConstructionExplosionImageFilename3"]);
				DBHelper.ReadField(out WebImageSmallFilename, row["WebImageSmallFilename"]);
				DBHelper.ReadField(out WebImageLargeFilename, row["WebImageLargeFilename"]);
				DBHelper.ReadField(out WebConstructionMeasurementImageFilenames[0], row["WebConstructionMeasurementImageFilename1"]);
				DBHelper.ReadField(out WebConstructionMeasurementImageFilenames[1], row["WebConstructionMeasurementImageFilename2"]);
				DBHelper.ReadField(out WebConstructionMeasurementImageFilenames[2], row["WebConstructionMeasurementImageFilename3"]);

				DBHelper.ReadField(out WebConstructionProductImageFilenames[0], row["WebConstructionProductImageFilename1"]);
				DBHelper.ReadField(out WebConstructionProductImageFilenames[1], row["WebConstructionProductImageFilename2"]);
				DBHelper.ReadField(out WebConstructionProductImageFilenames[2], row["WebConstructionProductImageFilename3"]);
				DBHelper.ReadField(out WebConstructionExplosionImageFilenames[0], row["WebConstructionExplosionImageFilename1"]);
				DBHelper.ReadField(out WebConstructionExplosionImageFilenames[1], row["WebConstructionExplosionImageFilename2"]);
				DBHelper.ReadField(out WebConstructionExplosionImageFilenames[2], row["WebConstructionExplosionImageFilename3"]);


				// Each language in the collection has its own column, built from "Description2"
				// plus that language's field suffix. A language without a matching column fails
				// the lookup.
				foreach (LanguageString ls in Description2Ml)
				{
					DBHelper.ReadField(out string text, row["Description2" + ls.DbFieldSuffix]);
					ls.Text = text;
				}
				DBHelper.ReadField(out _pmax50, row["MaximumDrivingPower"]);
				DBHelper.ReadField(out Size, row["Size"]);

				DBHelper.ReadField(out NominalMotorPowerPS, row["NominalMotorPowerPS"]);
				DBHelper.ReadField(out NominalMotorPowerKW, row["NominalMotorPowerKW"]);
				DBHelper.ReadField(out StrokeVolume, row["StrokeVolume"]);
				DBHelper.ReadField(out StrokeVolumeCCM, row["StrokeVolumeCCM"]);
				DBHelper.ReadField(out LowerStrokeVolume, row["LowerStrokeVolume"]);
				DBHelper.ReadField(out PredecessorType, row["PredecessorType"]);
				DBHelper.ReadField(out _speedOfRotationMin, row["SpeedOfRotationMin"]);
				DBHelper.ReadField(out _speedOfRotationMax, row["SpeedOfRotationMax"]);
				DBHelper.ReadField(out MaxInput, row["maxInput"]);
				DBHelper.ReadField(out GhostPointerToArticleID, row["GhostPointerToArticleID"]);
				DBHelper.ReadField(out _proposalTextTextResourceID, row["ProposalTextTextResourceID"]);
				DBHelper.ReadField(out _pmaxEfc, row["PmaxEFC"]);
				DBHelper.ReadField(out _pmax60, row["Pmax60"]);
				// A null column parses as "None". A stored name that is not a member of the enum
				// makes Enum.Parse throw, and the load fails.
				_frequencyChanger = (Vap.FrequencyChanger)Enum.Parse(typeof(Vap.FrequencyChanger), DBHelper.ReadFieldString(row["FrequencyChanger"], "None"));
				DBHelper.ReadField(out _threeDModelFilename, row["ThreeDModelFilename"]);
				DBHelper.ReadField(out _threeDModelLicenseTextResourceID, row["ThreeDModelLicenseTextTextResourceID"]);
				DBHelper.ReadField(out _productPhotoSimilar, row["ProductPhotoSimilar"]);

				// The columns are numbered c1 to c7 while the arrays are zero-based, so column c1
				// goes to index 0 and c7 to index 6. Each array must hold exactly seven entries.
				for (int i = 1; i <= 7; i++)
				{
					_fpWithFU[i - 1] = DBHelper.ReadFieldDouble(row["FpWithFU_c" + i.ToString()]);
					_fqWithFU[i - 1] = DBHelper.ReadFieldDouble(row["FqWithFU_c" + i.ToString()]);
					_fqWithoutFU[i - 1] = DBHelper.ReadFieldDouble(row["FqWithoutFU_c" + i.ToString()]);
					_fpWithoutFU[i - 1] = DBHelper.ReadFieldDouble(row["FpWithoutFU_c" + i.ToString()]);
				}


                RevisionKey = DBHelper.ReadFieldString(row["RevisionKey"]);
                RevisionKeyType = DBHelper.ReadFieldString(row["RevisionKeyType"]);



				// The value is first read with NaN as the default, which detects a database null.
				// Only a non-null column is read a second time as a number. A null column leaves
				// the custom power unset rather than zero.
				CustomNominalMotorPowerPS = !double.IsNaN(DBHelper.ReadFieldDouble(row["CustomNominalMotorPowerPS"], double.NaN)) ? (double?)DBHelper.ReadFieldDouble(row["CustomNominalMotorPowerPS"]) : null;
				CustomNominalMotorPowerKW = !double.IsNaN(DBHelper.ReadFieldDouble(row["CustomNominalMotorPowerKW"], double.NaN)) ? (double?)DBHelper.ReadFieldDouble(row["CustomNominalMotorPowerKW"]) : null;
			}
		}

		protected override void Store(DataRow row, HandleModifyDateEnum mode)
		{

			// The base class writes its own columns first, and the article columns are added to
			// the same row.
			base.Store(row, mode);

			if (row != null)
			{
				row["ArticleCategoryID"] = DBHelper.WriteField(ArticleCategoryID);
				row["PartNumber"] = DBHelper.WriteField(PartNumber);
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
				row["IsVisibleVapTest"] = DBHelper.WriteField(IsVisibleVapTest);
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
				foreach (LanguageString ls in Description2Ml)
				{
					row["Description2" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
				}
				row["MaximumDrivingPower"] = DBHelper.WriteField(_pmax50);
				row["Size"] = DBHelper.WriteField(Size);

				row["NominalMotorPowerPS"] = DBHelper.WriteField(NominalMotorPowerPS);
				row["NominalMotorPowerKW"] = DBHelper.WriteField(NominalMotorPowerKW);
				row["StrokeVolume"] = DBHelper.WriteField(StrokeVolume);

				// StrokeVolumeCCM is written only for FK articles. For all other articles, the
				// stored column keeps whatever value it already had.
				if (IsFKArticle)
				{
					row["StrokeVolumeCCM"] = DBHelper.WriteField(StrokeVolumeCCM);
				}

				row["LowerStrokeVolume"] = DBHelper.WriteField(LowerStrokeVolume);
				row["PredecessorType"] = DBHelper.WriteField(PredecessorType);
				row["SpeedOfRotationMin"] = DBHelper.WriteField(_speedOfRotationMin);
				row["SpeedOfRotationMax"] = DBHelper.WriteField(_speedOfRotationMax);
				row["maxInput"] = DBHelper.WriteField(MaxInput);
				row["GhostPointerToArticleID"] = DBHelper.WriteField(GhostPointerToArticleID);

				// An empty resource ID is stored as a database null instead of a value.
				row["ProposalTextTextResourceID"] = DBHelper.WriteField(_proposalTextTextResourceID, NullBehaviour.NullIfEmptyString);
				row["ThreeDModelFilename"] = DBHelper.WriteField(ThreeDModelFilename);
				row["ThreeDModelLicenseTextTextResourceID"] = DBHelper.WriteField(_threeDModelLicenseTextResourceID, NullBehaviour.NullIfEmptyString);

			}
		}


		/// <summary>
		/// Converts m^3 to ccm
		/// </summary>
		public static decimal ConvertToCCM(decimal basevalue)
		{
			// Multiplies by one million. For example, 0.00025 becomes 250.
			decimal result = basevalue * 1000000;//ml2m^3



			return result;
		}
		/// <summary>
		/// Saves items that are linked in the mapping tables.
		/// </summary>
		private void SaveLinkedItems()
		{
			if (IsEmpty)
			{
				// Link rows need this article's ID, so the article itself must be stored before
				// its mapping rows can be written. Calling this on an empty article throws.
				throw new ApplicationException(string.Format("Cannot save linked items before this item itself ({0}) is saved.", this));
			}

			// All queued additions are written before any queued removals. If the same ID is in
			// both an add list and its remove list, the link ends up deleted in the database. The
			// in-memory merge in LinkedVapMotors and LinkedVapAirCooledCondensers treats that same
			// case as still linked.
			if (ToAddLinkedVapMotors != null)
			{
				foreach (int m in ToAddLinkedVapMotors)
				{
					// Remove old items first
					AppHost.DataQuerier.ExecuteNonQuery(string.Format(
						@"DELETE FROM [VapMotorsArticles] 
						WHERE [ArticleID]={0} AND [VapMotorID]={1}", ID, m));
					// The delete just before this insert keeps the mapping table at one row per
					// pair. Adding the same motor twice, or adding one that is already linked,
					// therefore never duplicates the row.
					AppHost.DataQuerier.ExecuteNonQuery(string.Format(
						@"INSERT INTO [VapMotorsArticles] 
						([ArticleID], [VapMotorID]) VALUES ({0},{1})", ID, m));
				}
			}

			// Certifications are only written when a refrigerant has been set through
			// RefrigerantForStoringCertificates. Without one, the queued certification IDs are
			// dropped when the queues are cleared below.
			if (ToAddLinkedVapCertifications != null && refrigerantForStoringCertificates != null)
			{
				foreach (int c in ToAddLinkedVapCertifications)
				{
					// Remove old items first
					AppHost.DataQuerier.ExecuteNonQuery(string.Format(
						@"DELETE FROM [Certifications] 
						WHERE [ArticleID]={0} AND [RefrigerantID]={1} AND [CertificationID]={2}",
						ID, refrigerantForStoringCertificates.ID, c));
					AppHost.DataQuerier.ExecuteNonQuery(string.Format(
						@"INSERT INTO [Certifications] 
						([ArticleID], [RefrigerantID], [CertificationID]) VALUES ({0},{1},{2})",
						ID, refrigerantForStoringCertificates.ID, c));
				}
			}
			// Footnote rows are keyed with the refrigerant set through RefrigerantForStoringFootnotes,
			// or with refrigerantForStoringCertificates when none was set, and the block only runs
			// when one of them is set.
			VapRefrigerant footnoteRefrigerant = refrigerantForStoringFootnotes ?? refrigerantForStoringCertificates;
			if (ToAddLinkedVapFootnotes != null && footnoteRefrigerant != null)
			{
				foreach (int c in ToAddLinkedVapFootnotes)
				{
					// Remove old items first
					AppHost.DataQuerier.ExecuteNonQuery(string.Format(
						@"DELETE FROM [Footnotes] 
						WHERE [ArticleID]={0} AND [RefrigerantID]={1} AND [FootnoteID]={2}",
						ID, footnoteRefrigerant.ID, c));
					AppHost.DataQuerier.ExecuteNonQuery(string.Format(
						@"INSERT INTO [Footnotes] 
						([ArticleID], [RefrigerantID], [FootnoteID]) VALUES ({0},{1},{2})",
						ID, footnoteRefrigerant.ID, c));
				}
			}

			// Add linked vap air cooled condensers
			if (ToAddLinkedVapAirCooledCondensers != null)
			{
				foreach (int c in ToAddLinkedVapAirCooledCondensers)
				{
					// Remove old items first
					AppHost.DataQuerier.ExecuteNonQuery(string.Format(
						@"DELETE FROM [VapAirCooledCondensersArticles] 
						WHERE [ArticleID]={0} AND [VapAirCooledCondenserID]={1}", ID, c));
					AppHost.DataQuerier.ExecuteNonQuery(string.Format(
						@"INSERT INTO [VapAirCooledCondensersArticles] 
						([ArticleID], [VapAirCooledCondenserID]) VALUES ({0},{1})", ID, c));
				}
			}


			// Remove vap motors
			if (ToRemoveLinkedVapMotors != null)
			{
				foreach (int c in ToRemoveLinkedVapMotors)
				{
					AppHost.DataQuerier.ExecuteNonQuery(string.Format(
						@"DELETE FROM [VapMotorsArticles] 
						WHERE [ArticleID]={0} AND [VapMotorID]={1}", ID, c));
				}
			}

			// Remove certifications
			if (ToRemoveLinkedVapCertifications != null && refrigerantForStoringCertificates != null)
			{
				foreach (int c in ToRemoveLinkedVapCertifications)
				{
					AppHost.DataQuerier.ExecuteNonQuery(string.Format(
						@"DELETE FROM [Certifications] 
						WHERE [ArticleID]={0} AND [CertificationID]={1} AND [RefrigerantID]={2}",
						ID, c, refrigerantForStoringCertificates.ID));
				}
			}

			// Remove footnotes
			if (ToRemoveLinkedVapFootnotes != null && footnoteRefrigerant != null)
			{
				foreach (int c in ToRemoveLinkedVapFootnotes)
				{
					AppHost.DataQuerier.ExecuteNonQuery(string.Format(
						@"DELETE FROM [Footnotes] 
						WHERE [ArticleID]={0} AND [FootNoteID]={1} AND [RefrigerantID]={2}",
						ID, c, footnoteRefrigerant.ID));
				}
			}

			// Remove vap air cooled condenser
			if (ToRemoveLinkedVapAirCooledCondensers != null)
			{
				foreach (int c in ToRemoveLinkedVapAirCooledCondensers)
				{
					AppHost.DataQuerier.ExecuteNonQuery(string.Format(
						@"DELETE FROM [VapAirCooledCondensersArticles] 
						WHERE [ArticleID]={0} AND [VapAirCooledCondenserID]={1}", ID, c));
				}
			}

			// Every add and remove queue is cleared once it has been written, so a second save
			// does not replay the same link changes. Anything queued after this point starts from
			// an empty queue again.
			ToAddLinkedVapMotors = ToAddLinkedVapCertifications = ToAddLinkedVapFootnotes =
			     ToAddLinkedVapAirCooledCondensers = ToRemoveLinkedVapMotors = ToRemoveLinkedVapCertifications =
			ToRemoveLinkedVapFootnotes = ToRemoveLinkedVapAirCooledCondensers = null;
		}
       
		public string ImagePreviewFilePath
		{
			get
			{
				// Trailing backslashes on the folder are removed before joining. With a folder of
				// "C:\prev\" and ID 42, the result is "C:\prev\42.png".
				return string.Format("{0}\\{1}.png", AppHost.Settings.ArticleImagePreviewFolderPath.TrimEnd('\\'), ID);
			}
		}

		public bool IsValidScaleExtension(string path)
		{
			// The extension is compared without its dot and in upper case. Each check tests for a
			// prefix, so "TIFF" is already covered by "TIF".
			path = System.IO.Path.GetExtension(path)?.Trim('.').ToUpper();

			// The .Net Image object doesn't support any vector formats like pctr or svg
			// The only supported types are jpg, png, gif, ico, bmp, emf, wmf and tiff
			// http://msdn.microsoft.com/en-us/library/system.drawing.bitmap.bitmap(v=VS.80).aspx

			if (path.IndexOf("JPEG") == 0 ||
			    path.IndexOf("JPG") == 0 ||
			    path.IndexOf("PNG") == 0 ||
			    path.IndexOf("TIF") == 0 ||
			    path.IndexOf("TIFF") == 0 ||
			    path.IndexOf("GIF") == 0 ||
			    path.IndexOf("BMP") == 0 ||
			    path.IndexOf("EMF") == 0 ||
			    path.IndexOf("WMF") == 0 ||
			    path.IndexOf("ICO") == 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// The table name of the article.
		/// </summary>
		public static string TableName
		{
			get
			{
				return "Articles";
			}
		}

		#region OtherProperties

		/// <summary>
		/// Gets the article's text. This is the same as the ToString output.
		/// </summary>
		public string ArticleText
		{
			// This matches ToString, which combines the description and the part number in
			// parentheses.
			get
			{
				return ToString();
			}
		}

		public TextResource ProposalText
		{
			get { return _proposalText ?? (_proposalText = AppHost.DboManager.GetTextResourceByID(_proposalTextTextResourceID)); }
			set
			{
				// The cached text and its ID are both replaced; passing null clears them.
				_proposalText = value;
				_proposalTextTextResourceID = value == null ? 0 : value.ID;
			}
		}

		public string DisplayProposalText
		{
			get
			{
				TextResource textResource = ProposalText;
				return textResource == null
					? string.Empty
					: textResource.Text;
			}
		}


		/// <summary>
		/// Gets the default vap motor for this article
		/// </summary>
		public VapMotor DefaultVapMotor
		{
			get
			{
				return AppHost.DboManager.GetStandardVapMotor(ID);
			}
		}


		#endregion

		#region IComparable Members

		/// <summary>
		/// The compare to
		/// </summary>
		/// <param name="obj"></param>
		public int CompareTo(object obj)
		{
			// Sorting is by product group ID, then order position, then description, then part
			// number, then the second description. When group IDs differ, the product group
			// objects are compared instead. Passing anything other than an Article throws on the
			// cast.
			Article article = (Article)obj;
			if (ProductGroupID == article.ProductGroupID)
			{
				if (OrderPosition == article.OrderPosition)
				{
					if (Description1 == article.Description1)
					{
						if (PartNumber == article.PartNumber)
						{
							return Description2.CompareTo(article.Description2);
						}
						return PartNumber.CompareTo(article.PartNumber);
					}
					return Description1.CompareTo(article.Description1);
				}
				return OrderPosition.CompareTo(article.OrderPosition);
			}
			return ProductGroup.CompareTo(article.ProductGroup);
		}
		#endregion
	}
}
