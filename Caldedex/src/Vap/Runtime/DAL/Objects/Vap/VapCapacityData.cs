/*
 * Maps one row of the VapCapacityData table to an object. The object holds three sets of ten (t0,
 * tc) application-limit points and ten-slot arrays of capacities, drive powers and delta values.
 * It also holds the IDs of a related article, refrigerant, axis groups and texts. Load reads a
 * DataRow into the fields, and the protected Store(DataRow) writes them back under the same column
 * names; the public Store opens the row by ID through an updater and calls it. Related objects are
 * fetched lazily through AppHost.DboManager and cached in private fields. Clone and CopyFrom copy
 * every persisted field including the ID, and CompareTo orders records by refrigerant, then by ID.
 */
using System;
using System.Collections;
using System.Data;
using System.Security.Cryptography;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.BLL.Enums;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;

namespace Caldedex.Vap.Runtime.DAL.Objects.Vap
{
    /// <summary>
    /// Row object for the VapCapacityData table; Clone goes through CopyFrom, and CompareTo sorts
    /// by refrigerant, then ID.
    /// </summary>
    public class VapCapacityData : DboBase, ICloneable, IComparable
    {
        /// <summary>
        /// ID of another VapCapacityData record; any value above zero marks this record as linked,
        /// and EffectiveVapCapacityData then returns that other record instead.
        /// </summary>
        int linkedFromID;
        /// <summary>
        /// IDs that the Article and VapRefrigerant properties use for their lookups.
        /// </summary>
        public int ArticleID;
        public int RangeID;
        public int VapRefrigerantID;
        /// <summary>
        /// The axis-group IDs are read and written with the row but exposed only through the lazily
        /// loaded CapacityData...AxisGroup properties.
        /// </summary>
        private int _vapCapacityDataTranscriticalAxisGroupId;
        private int _vapCapacityDataSubcriticalAxisGroupId;
        public double SuctionGasValue;
        public string Norm;
        public int LegendTextID1;
        public int LegendTextID2;
        public int LegendTextID3;
        private int informationText1TextResourceID;
        private int informationText2TextResourceID;

        public bool SeprApplicationNK { get; set; }
        public bool SeprApplicationTK { get; set; }
        public string SeprCalculationTypeNK { get; set; }
        public string SeprCalculationTypeTK { get; set; }
        public bool SeprMeetsErP { get; set; }

        /// <summary>
        /// True when either the NK or the TK flag is set.
        /// </summary>
        public bool HasSeprApplication => SeprApplicationNK || SeprApplicationTK;

        /// <summary>
        /// Each limit and value array has ten slots because Load and Store map index i to the
        /// column suffix i+1 formatted as two digits, 01 through 10; changing a length changes
        /// which columns are read and written.
        /// </summary>
        public PointAL[] ApplicationLimits = new PointAL[10];
        public PointAL[] ApplicationLimits1 = new PointAL[10];
        public PointAL[] ApplicationLimits2 = new PointAL[10];
        public double[] RefrigeratingSubcriticalCapacities = new double[10];
        public double[] RefrigeratingTranscriticalCapacities = new double[10];
        public double[] DrivePowers = new double[10];
        /// <summary>
        /// Starts true for new objects; Load overwrites it from the SuctionGasFlag column.
        /// </summary>
        public bool SuctionGasFlag = true;
        /// <summary>
        /// A null entry means the matching DeltaTv2Ha_C column was DB null; Store writes such
        /// entries back as DBNull.
        /// </summary>
        public double?[] DeltaTv2Ha = new double?[10];

        
        /// <summary>
        /// Caches for the lazily loaded related objects; each stays null until its property is
        /// first read.
        /// </summary>
        private VapCapacityDataAxisGroup _capacityDataTranscriticalAxisGroup;
        private VapCapacityDataAxisGroup _capacityDataSubcriticalAxisGroup;
        private Article.Article _article;
        private VapRefrigerant _vapRefrigerant;
        private LegendText _legendText1;
        private TextResource _informationText1TextResource;
        private LegendText _legendText2;
        private LegendText _legendText3;
        private int _informationText3TextResourceID;

        /// <summary>
        /// Used to build the SQL in Delete and Store.
        /// </summary>
        public static string TableName => "VapCapacityData";
       

        /// <summary>
        /// Fills every limit slot with a zero point, so Store and the ValidApplicationLimits
        /// properties find no null elements before Load runs.
        /// </summary>
        public VapCapacityData(IVapHost appHost) : base(appHost)
        {
            for (int i = 0; i < ApplicationLimits.Length; i++)
            {
                ApplicationLimits[i] = new PointAL();
            }
            for (int i = 0; i < ApplicationLimits1.Length; i++)
            {
                ApplicationLimits1[i] = new PointAL();
            }
            for (int i = 0; i < ApplicationLimits2.Length; i++)
            {
                ApplicationLimits2[i] = new PointAL();
            }
        }

        /// <summary>
        /// Fetches one row from the Certifications table by ID and hands it to Load, which reads
        /// its VapCapacityData column names from that row; for a null row Load skips every read
        /// after the base step.
        /// </summary>
        public void LoadCertifications(int id_)
        {
            var sql = $@"SELECT * FROM [Certifications] WHERE [ID]={id_}";

            var row = AppHost.DataQuerier.ExecuteRow(sql);
            this.Load(row);
        }

        /// <summary>
        /// The three InformationText IDs are carried through Load, Store and CopyFrom; only text 1
        /// has a lazily loaded TextResource property.
        /// </summary>
        public int InformationText1TextResourceID
        {
            get => informationText1TextResourceID;
            set => informationText1TextResourceID = value;
        }

        public int InformationText2TextResourceID
        {
            get => informationText2TextResourceID;
            set => informationText2TextResourceID = value;
        }

        public int InformationText3TextResourceID
        {
            get => _informationText3TextResourceID;
            set => _informationText3TextResourceID = value;
        }

        /// <summary>
        /// Does nothing for an empty object; otherwise deletes the row whose ID equals this
        /// object's ID.
        /// </summary>
        public override void Delete()
        {
            if (!this.IsEmpty)
            {
                AppHost.DataQuerier.ExecuteNonQuery($@"DELETE FROM [{TableName}] WHERE [ID]={ID}");
            }
        }
        
        /// <summary>
        /// Opens the row for this ID through a parameterized query, takes the row returned by
        /// CheckGetOrAddNewRow, fills it via Store(DataRow) and saves it; _id is passed by ref so
        /// the updater can assign the stored ID back to this object.
        /// </summary>
        public override void Store()
        {
            using (IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
            {
                updater.Open($@"SELECT * FROM [{TableName}] WHERE ID= @ID",
                    AppHost.DataQuerier.CreateParameterCollection(
                        AppHost.DataQuerier.CreateParameter("@ID", this.ID)
                        ));

                var row = updater.CheckGetOrAddNewRow();
                this.Store(row);

                updater.Update(ref _id, TableName);
            }
        }

        /// <summary>
        /// Gives the refrigerant's Ashrae text and the ID, such as "R744, 17", or only the ID when
        /// no refrigerant is found.
        /// </summary>
        public override string ToString()
        {
            var vapRef = this.VapRefrigerant;
            if (vapRef != null)
            {
                return $"{vapRef.Ashrae}, {ID}";
            }
            return ID.ToString();
        }


        /// <summary>
        /// For ID 42 this yields "VapApplicationLimits.42.png"; an empty object yields null.
        /// </summary>
        public string CalculatedImageFile
        {
            get
            {
                if (!this.IsEmpty)
                {
                    return $"VapApplicationLimits.{ID}.png";
                }
                return null;
            }
        }

        /// <summary>
        /// Both lookups run on first read and are then cached. Because ?? tests for null, a lookup
        /// that returns null is repeated on every read, and a cached object is kept even if
        /// ArticleID or VapRefrigerantID changes later.
        /// </summary>
        public Article.Article Article => _article ?? (_article = AppHost.DboManager.GetArticleByID(ArticleID));
        public VapRefrigerant VapRefrigerant => _vapRefrigerant ?? (_vapRefrigerant = AppHost.DboManager.GetVapRefrigerantByID(VapRefrigerantID));

        /// <summary>
        /// Same lazy caching as above, keyed by the axis-group IDs read in Load.
        /// </summary>
        public VapCapacityDataAxisGroup CapacityDataSubcriticalAxisGroup =>
            _capacityDataSubcriticalAxisGroup ?? (_capacityDataSubcriticalAxisGroup =
                AppHost.DboManager.GetVapCapacityDataAxisGroupByID(_vapCapacityDataSubcriticalAxisGroupId));

        public VapCapacityDataAxisGroup CapacityDataTranscriticalAxisGroup =>
            _capacityDataTranscriticalAxisGroup ?? (_capacityDataTranscriticalAxisGroup =
                AppHost.DboManager.GetVapCapacityDataAxisGroupByID(_vapCapacityDataTranscriticalAxisGroupId));

        /// <summary>
        /// True only when the filtered list from ValidApplicationLimits has at least one point; the
        /// null check covers a null ApplicationLimits array, which GetValidApplicationLimits passes
        /// through unchanged.
        /// </summary>
        public bool HasValidApplicationLimits
        {
            get
            {
                var app = ValidApplicationLimits;
                if (app == null || app.Length == 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Same test as HasValidApplicationLimits, applied to ApplicationLimits1.
        /// </summary>
        public bool HasValidApplicationLimits1
        {
            get
            {
                var app = ValidApplicationLimits1;
                if (app == null || app.Length == 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Zero or a negative ID means the record is not linked.
        /// </summary>
        public bool IsLinkedCapacityData => linkedFromID > 0;

        public int LinkedFromID
        {
            get => linkedFromID;
            set => linkedFromID = value;
        }

        /// <summary>
        /// Looks up the linked record on every read, with no caching; an unlinked record returns
        /// itself.
        /// </summary>
        public VapCapacityData EffectiveVapCapacityData
        {
            get
            {
                if (this.IsLinkedCapacityData)
                {
                    return AppHost.DboManager.GetVapCapacityDataByID(linkedFromID);
                }

                return this;
            }
        }

        /// <summary>
        /// Same test as HasValidApplicationLimits, applied to ApplicationLimits2.
        /// </summary>
        public bool HasValidApplicationLimits2
        {
            get
            {
                var app = ValidApplicationLimits2;
                if (app == null || app.Length == 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Sauggas Temperatur Wert im Falle mehrer Sauggas Temperaturen
        /// Kann auch als Interceptor vom 2ten Anwendungsgebiet betrachtet werden
        /// </summary>
        public double? Tv2HaMin { get; set; }

        /// <summary>
        /// DeltaT Wert im Falle mehrer Sauggas Temperaturen
        /// Kann auch als Interceptor vom 2ten Anwendungsgebiet betrachtet werden
        /// </summary>
        public double? DeltaTv2HaMin { get; set; }

        /// <summary>
        /// Each read builds a new filtered array from the ten raw slots; see
        /// GetValidApplicationLimits.
        /// </summary>
        public PointAL[] ValidApplicationLimits
        {
            get => GetValidApplicationLimits(ApplicationLimits);
        }

        public PointAL[] ValidApplicationLimits1
        {
            get =>GetValidApplicationLimits(ApplicationLimits1);
        }

        public PointAL[] ValidApplicationLimits2
        {
            get => GetValidApplicationLimits(ApplicationLimits2);
        }

        /// <summary>
        /// Lazy lookup by InformationText1TextResourceID, cached like the other related objects.
        /// </summary>
        public TextResource InformationText1TextResource
        {
            get
            {
                if (_informationText1TextResource == null)
                {
                    _informationText1TextResource = AppHost.DboManager.GetTextResourceByID(this.InformationText1TextResourceID);
                }
                return _informationText1TextResource;
            }
        }

        /// <summary>
        /// LegendText1 to LegendText3 each cache their own lookup by the matching LegendTextID
        /// field.
        /// </summary>
        public LegendText LegendText1
        {
            get
            {
                if (_legendText1 == null)
                {
                    _legendText1 = AppHost.DboManager.GetLegendTextByID(this.LegendTextID1);
                }
                return _legendText1;
            }
        }

        public LegendText LegendText2
        {
            get
            {
                if (_legendText2 == null)
                {
                    _legendText2 = AppHost.DboManager.GetLegendTextByID(this.LegendTextID2);
                }

                return _legendText2;
            }
        }
        public LegendText LegendText3
        {
            get
            {
                if (_legendText3 == null)
                {
                    _legendText3 = AppHost.DboManager.GetLegendTextByID(this.LegendTextID3);
                }

                return _legendText3;
            }
        }

        /// <summary>
        /// Tests only the ID and does not load the text resource.
        /// </summary>
        public bool HasInformationText1TextResource => this.InformationText1TextResourceID > 0;

        /// <summary>
        /// Calls base.Load first, then reads every column for a non-null row; the column names here
        /// must stay in step with Store(DataRow).
        /// </summary>
        public override void Load(DataRow row)
        {
            base.Load(row);

            if (row != null)
            {
                DBHelper.ReadField(out _id, row["ID"]);
                DBHelper.ReadField(out ArticleID, row["ArticleID"]);
                DBHelper.ReadField(out VapRefrigerantID, row["VapRefrigerantID"]);
                DBHelper.ReadField(out _vapCapacityDataTranscriticalAxisGroupId, row["VapCapacityDataTranscriticalAxisGroupID"]);
                DBHelper.ReadField(out _vapCapacityDataSubcriticalAxisGroupId, row["VapCapacityDataSubcriticalAxisGroupID"]);
                DBHelper.ReadField(out SuctionGasValue, row["SuctionGasValue"]);
                DBHelper.ReadField(out SuctionGasFlag, row["SuctionGasFlag"]);
                DBHelper.ReadField(out Norm, row["Norm"]);
                DBHelper.ReadField(out LegendTextID1, row["LegendTextID1"]);
                DBHelper.ReadField(out LegendTextID2, row["LegendTextID2"]);
                DBHelper.ReadField(out LegendTextID3, row["LegendTextID3"]);
                DBHelper.ReadField(out RangeID, row["VapCapacityDataRangeID"]);
                DBHelper.ReadField(out linkedFromID, row["LinkedFromID"]);
                DBHelper.ReadField(out informationText1TextResourceID, row["InformationText1TextResourceID"]);
                DBHelper.ReadField(out informationText2TextResourceID, row["InformationText2TextResourceID"]);
                DBHelper.ReadField(out _informationText3TextResourceID, row["InformationText3TextResourceID"]);

                SeprApplicationNK = DBHelper.ReadFieldBoolean(row["SeprApplicationNK"]);
                SeprApplicationTK = DBHelper.ReadFieldBoolean(row["SeprApplicationTK"]);
                SeprCalculationTypeNK = DBHelper.ReadFieldString(row["SeprCalculationTypeNK"]);
                SeprCalculationTypeTK = DBHelper.ReadFieldString(row["SeprCalculationTypeTK"]);
                SeprMeetsErP = DBHelper.ReadFieldBoolean(row["SeprMeetsErP"]);

                // Nullable values are checked with IsNull first, so a DB null becomes null instead
                // of going through ReadFieldDouble.
                DeltaTv2HaMin = row.IsNull("DeltaTv2HaMin") ? (double?) null : DBHelper.ReadFieldDouble(row["DeltaTv2HaMin"]);
                Tv2HaMin = row.IsNull("Tv2HaMin") ? (double?)null : DBHelper.ReadFieldDouble(row["Tv2HaMin"]);

                // Column names come from the slot index: i = 0 gives ApplicationLimit_01_t0 and
                // ApplicationLimit_01_tc, and i = 9 gives ApplicationLimit_10_t0 and
                // ApplicationLimit_10_tc. Each slot gets a new PointAL that replaces the one made
                // in the constructor.
                for (int i = 0; i < ApplicationLimits.Length; i++)
                {
                    PointAL appLimit = new PointAL();
                    DBHelper.ReadField(out appLimit.T0, row["ApplicationLimit_" + $"{i+1:00}" + "_t0"]);
                    DBHelper.ReadField(out appLimit.TC, row["ApplicationLimit_" + $"{i + 1:00}" + "_tc"]);
                    ApplicationLimits[i] = appLimit;
                }

                // Same scheme with the ApplicationLimit1_ prefix, for example
                // ApplicationLimit1_03_tc for i = 2.
                for (int i = 0; i < ApplicationLimits1.Length; i++)
                {
                    PointAL appLimit = new PointAL();
                    DBHelper.ReadField(out appLimit.T0, row["ApplicationLimit1_" + $"{i + 1:00}" + "_t0"]);
                    DBHelper.ReadField(out appLimit.TC, row["ApplicationLimit1_" + $"{i + 1:00}" + "_tc"]);
                    ApplicationLimits1[i] = appLimit;
                }

                for (int i = 0; i < ApplicationLimits2.Length; i++)
                {
                    PointAL appLimit = new PointAL();
                    DBHelper.ReadField(out appLimit.T0, row["ApplicationLimit2_" + $"{i + 1:00}" + "_t0"]);
                    DBHelper.ReadField(out appLimit.TC, row["ApplicationLimit2_" + $"{i + 1:00}" + "_tc"]);
                    ApplicationLimits2[i] = appLimit;
                }

                // Capacity and drive power columns carry only the two-digit index, for example
                // DrivePower_05 for i = 4.
                for (int i = 0; i < RefrigeratingSubcriticalCapacities.Length; i++)
                {
                    DBHelper.ReadField(out RefrigeratingSubcriticalCapacities[i], row["RefrigeratingSubcriticalCapacity_" + $"{i + 1:00}"]);
                }
                for (int i = 0; i < RefrigeratingTranscriticalCapacities.Length; i++)
                {
                    DBHelper.ReadField(out RefrigeratingTranscriticalCapacities[i], row["RefrigeratingTranscriticalCapacity_" + $"{i + 1:00}"]);
                }
                for (int i = 0; i < DrivePowers.Length; i++)
                {
                    DBHelper.ReadField(out DrivePowers[i], row["DrivePower_" + $"{i + 1:00}"]);
                }

              // These column names put a C before the index, for example DeltaTv2Ha_C01; a DB null
              // gives a null entry.
              for (int i = 0; i < DeltaTv2Ha.Length; i++)
                {
                    DeltaTv2Ha[i] = row.IsNull("DeltaTv2Ha_C" + $"{i + 1:00}") ? (double?)null : DBHelper.ReadFieldDouble(row["DeltaTv2Ha_C" + $"{i + 1:00}"]);
                }
            }
        }

        /// <summary>
        /// Writes the same columns that Load reads, except ID, which the public Store passes to the
        /// updater.
        /// </summary>
        protected override void Store(DataRow row)
        {
            base.Store(row);

            if (row != null)
            {
                row["ArticleID"] = DBHelper.WriteField(ArticleID);
                row["VapRefrigerantID"] = DBHelper.WriteField(VapRefrigerantID);
                row["VapCapacityDataTranscriticalAxisGroupID"] = DBHelper.WriteField(_vapCapacityDataTranscriticalAxisGroupId);
                row["VapCapacityDataSubcriticalAxisGroupID"] = DBHelper.WriteField(_vapCapacityDataSubcriticalAxisGroupId);
                row["SuctionGasValue"] = DBHelper.WriteField(SuctionGasValue);
                row["SuctionGasFlag"] = DBHelper.WriteField(SuctionGasFlag);
                row["Norm"] = DBHelper.WriteField(Norm);
                row["LegendTextID1"] = DBHelper.WriteField(LegendTextID1);
                row["LegendTextID2"] = DBHelper.WriteField(LegendTextID2);
                row["LegendTextID3"] = DBHelper.WriteField(LegendTextID3);
                row["LinkedFromID"] = DBHelper.WriteField(linkedFromID);
                row["InformationText1TextResourceID"] = DBHelper.WriteField(informationText1TextResourceID, NullBehaviour.StoreDbNullForEmptyString);
                row["InformationText2TextResourceID"] = DBHelper.WriteField(informationText2TextResourceID, NullBehaviour.StoreDbNullForEmptyString);
                row["InformationText3TextResourceID"] = DBHelper.WriteField(_informationText3TextResourceID, NullBehaviour.StoreDbNullForEmptyString);

                row["SeprApplicationNK"] = DBHelper.WriteField(SeprApplicationNK);
                row["SeprApplicationTK"] = DBHelper.WriteField(SeprApplicationTK);
                row["SeprCalculationTypeNK"] = DBHelper.WriteField(SeprCalculationTypeNK);
                row["SeprCalculationTypeTK"] = DBHelper.WriteField(SeprCalculationTypeTK);
                row["SeprMeetsErP"] = DBHelper.WriteField(SeprMeetsErP);

                row["VapCapacityDataRangeID"] = DBHelper.WriteField(RangeID);

                // Limit slots use the same two-digit suffix rule as Load, so every slot must hold
                // a PointAL for these writes to succeed.
                for (int i = 0; i < ApplicationLimits.Length; i++)
                {
                    row["ApplicationLimit_" + $"{i + 1:00}" + "_t0"] = DBHelper.WriteField(ApplicationLimits[i].T0);
                    row["ApplicationLimit_" + $"{i + 1:00}" + "_tc"] = DBHelper.WriteField(ApplicationLimits[i].TC);
                }
                for (int i = 0; i < ApplicationLimits1.Length; i++)
                {
                    row["ApplicationLimit1_" + $"{i + 1:00}" + "_t0"] = DBHelper.WriteField(ApplicationLimits1[i].T0);
                    row["ApplicationLimit1_" + $"{i + 1:00}" + "_tc"] = DBHelper.WriteField(ApplicationLimits1[i].TC);
                }
                for (int i = 0; i < ApplicationLimits2.Length; i++)
                {
                    row["ApplicationLimit2_" + $"{i + 1:00}" + "_t0"] = DBHelper.WriteField(ApplicationLimits2[i].T0);
                    row["ApplicationLimit2_" + $"{i + 1:00}" + "_tc"] = DBHelper.WriteField(ApplicationLimits2[i].TC);
                }
                for (int i = 0; i < RefrigeratingSubcriticalCapacities.Length; i++)
                {
                    row["RefrigeratingSubcriticalCapacity_" + $"{i + 1:00}"] = DBHelper.WriteField(RefrigeratingSubcriticalCapacities[i]);
                }
                for (int i = 0; i < DrivePowers.Length; i++)
                {
                    row["DrivePower_" + $"{i + 1:00}"] = DBHelper.WriteField(DrivePowers[i]);
                }
                for (int i = 0; i < RefrigeratingTranscriticalCapacities.Length; i++)
                {
                    row["RefrigeratingTranscriticalCapacity_" + $"{i + 1:00}"] = DBHelper.WriteField(RefrigeratingTranscriticalCapacities[i]);
                }
                for (int i = 0; i < DeltaTv2Ha.Length; i++)
                {
                    // The cast to object lets ?? mix double? and DBNull; a null double? boxes to
                    // null, so DBNull.Value is written instead.
                    row["DeltaTv2Ha_C" + $"{i + 1:00}"] = (object)DeltaTv2Ha[i] ?? DBNull.Value;
                }
                // Same null-to-DBNull rule for the two single nullable values.
                row["DeltaTv2HaMin"] = (object)DeltaTv2HaMin ?? DBNull.Value;
                row["Tv2HaMin"] = (object)Tv2HaMin ?? DBNull.Value;
            }
        }

        /// <summary>
        /// Returns a new PointAL array of the same length that holds src's elements in order. It is
        /// typed as object, so callers cast it with as; null input gives null.
        /// </summary>
        protected static object DeepClone(PointAL[] src)
        {
            if (src == null)
            {
                return null;
            }

            ArrayList lst = new ArrayList(src.Length);
            foreach (var appLimit in src)
            {
                lst.Add(appLimit);
            }
            return lst.ToArray(typeof(PointAL));
        }

        /// <summary>
        /// Keeps the points in slot order, skips any point whose T0 and TC are both zero, and stops
        /// at the first later slot equal to slot 0. Example: (-10,40), (0,0), (5,55), (-10,40),
        /// (7,60) yields (-10,40), (5,55). If slot 0 is (0,0), it is not kept and the next (0,0)
        /// ends the scan, so an all-zero array gives an empty result. The returned array holds the
        /// same PointAL objects as the input.
        /// </summary>
        private static PointAL[] GetValidApplicationLimits(PointAL[] data)
        {
            if (data == null || data.Length == 0) return data;
            ArrayList lst = new ArrayList();
            PointAL firstAppLimit = data[0];
            int idx = 0;

            foreach (var appLimit in data)
            {
                // idx counts every slot, including skipped ones, so only slot 0 itself is exempt
                // from the closing test.
                if (idx > 0 && appLimit.T0 == firstAppLimit.T0 && appLimit.TC == firstAppLimit.TC)
                {
                    break; // abbrechen 
                }
                else if (appLimit.T0 != 0 || appLimit.TC != 0)
                {
                    lst.Add(appLimit);
                }
                idx++;
            }
            return (PointAL[])lst.ToArray(typeof(PointAL));
        }

        /// <summary>
        /// NK and TK map to their stored calculation types; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string GetSeprCalculationType(SeprApplication app)
        {
            switch (app)
            {
                case SeprApplication.NK:
                    return SeprCalculationTypeNK;

                case SeprApplication.TK:
                    return SeprCalculationTypeTK;

                default:
                    throw new ArgumentOutOfRangeException(nameof(GetSeprCalculationType), app, null);
            }
        }

        /// <summary>
        /// The copy shares AppHost and gets every persisted field, including the ID, through
        /// CopyFrom; its lazy caches start empty, so related objects are looked up again on first
        /// use.
        /// </summary>
        public object Clone()
        {
            VapCapacityData value = new VapCapacityData(AppHost);
            value.CopyFrom(this);
            return value;
        }

        /// <summary>
        /// Runs base.CopyFrom first, then copies this class's fields. o must be a VapCapacityData:
        /// the assert checks this only in debug builds, and otherwise a null src makes the first
        /// src access throw NullReferenceException.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            VapCapacityData src = o as VapCapacityData;
            System.Diagnostics.Debug.Assert(src != null);

            this._id = src.ID;
            this.ArticleID = src.ArticleID;
            this.VapRefrigerantID = src.VapRefrigerantID;
            this._vapCapacityDataTranscriticalAxisGroupId = src._vapCapacityDataTranscriticalAxisGroupId;
            this._vapCapacityDataSubcriticalAxisGroupId = src._vapCapacityDataSubcriticalAxisGroupId;

            // The limit arrays get new arrays from DeepClone; the number arrays are copied with
            // Array.Clone, and a null source array leaves the field null.
            this.ApplicationLimits = DeepClone(src.ApplicationLimits) as PointAL[];
            this.ApplicationLimits1 = DeepClone(src.ApplicationLimits1) as PointAL[];
            this.ApplicationLimits2 = DeepClone(src.ApplicationLimits2) as PointAL[];
            this.RefrigeratingSubcriticalCapacities = src.RefrigeratingSubcriticalCapacities?.Clone() as double[];
            this.RefrigeratingTranscriticalCapacities = src.RefrigeratingTranscriticalCapacities?.Clone() as double[];
            this.DrivePowers = src.DrivePowers?.Clone() as double[];
            this.RangeID = src.RangeID;
            this.linkedFromID = src.linkedFromID;
            this.SuctionGasValue = src.SuctionGasValue;
            this.SuctionGasFlag = src.SuctionGasFlag;
            this.Norm = src.Norm;
            this.LegendTextID1 = src.LegendTextID1;
            this.LegendTextID2 = src.LegendTextID2;
            this.LegendTextID3 = src.LegendTextID3;

            this.InformationText1TextResourceID = src.InformationText1TextResourceID;
            this.InformationText2TextResourceID = src.InformationText2TextResourceID;
            this.InformationText3TextResourceID = src.InformationText3TextResourceID;

            this.SeprMeetsErP = src.SeprMeetsErP;
            this.SeprApplicationNK = src.SeprApplicationNK;
            this.SeprApplicationTK = src.SeprApplicationTK;
            this.SeprCalculationTypeNK = src.SeprCalculationTypeNK;
            this.SeprCalculationTypeTK = src.SeprCalculationTypeTK;

            // DeltaTv2Ha is copied the same way as the other number arrays.
            DeltaTv2Ha = src.DeltaTv2Ha?.Clone() as double?[];
            this.Tv2HaMin = src.Tv2HaMin;
            this.DeltaTv2HaMin = src.DeltaTv2HaMin;
        }

        /// <summary>
        /// Orders by VapRefrigerant.CompareTo and breaks ties by ID; if either side has no
        /// refrigerant, only the IDs are compared. obj must be a VapCapacityData, which only a
        /// debug build asserts.
        /// </summary>
        public int CompareTo(object obj)
        {
            VapCapacityData src = obj as VapCapacityData;
            System.Diagnostics.Debug.Assert(src != null);

            // Reading VapRefrigerant may query DboManager the first time for either object.
            var vapRef = this.VapRefrigerant;
            var compVapRef = src.VapRefrigerant;

            if (vapRef == null || compVapRef == null)
            {
                return this._id.CompareTo(src.ID);
            }

            if (vapRef.CompareTo(compVapRef) == 0)
            {
                return this._id.CompareTo(src.ID);
            }

            return vapRef.CompareTo(compVapRef);
        }
    }
}
