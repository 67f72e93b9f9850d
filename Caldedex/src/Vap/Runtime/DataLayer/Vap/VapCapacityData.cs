/*
 * Holds one capacity-data record: three sets of ten application-limit points, ten subcritical and
 * ten transcritical capacities, ten drive powers, a suction gas value and flag, a norm, and the
 * ids of its article, refrigerant, range, two axis groups, three legend texts and two text
 * resources. Load and Store map the arrays to numbered columns such as ApplicationLimit1_03_tc, so
 * the array lengths and column names must stay in step. Related objects are fetched by id through
 * DboManager on first access and cached in private fields. A record can point at another one
 * through LinkedFromID, which EffectiveVapCapacityData resolves, and two static helpers run named
 * database commands that link or move a record into a range.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

using Caldedex.Runtime.DataLayer.Article;
using Caldedex.Runtime.DataLayer.Misc;
using Caldedex.Runtime.DataLayer.Vap;
using Caldedex.Vap.Runtime.Base;
using Caldedex.Vap.Runtime.Base.Configuration;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Sql;

namespace Caldedex.Vap.Runtime.DataLayer.Vap
{
    public class VapCapacityData : DboBase, ICloneable, IComparable
    {
        /// <summary>
        /// Each of the three limit arrays holds ten points in column order; a point with T0 and TC
        /// both zero counts as unused, and a repeat of the first point ends the outline.
        /// </summary>
        public PointAL[] ApplicationLimits = new PointAL[10];
        public PointAL[] ApplicationLimits1 = new PointAL[10];
        public PointAL[] ApplicationLimits2 = new PointAL[10];
        public double[] RefrigeratingSubcriticalCapacities = new double[10];
        public double[] RefrigeratingTranscriticalCapacities = new double[10];
        public double[] DrivePowers = new double[10];
        /// <summary>
        /// A value above zero marks this record as linked to the record with that ID.
        /// </summary>
        private int linkedFromID;
        public int ArticleID;
        public int RangeID;
        public int VapRefrigerantID;
        private int _vapCapacityDataTranscriticalAxisGroupId;
        private int _vapCapacityDataSubcriticalAxisGroupId;
        public double SuctionGasValue;
        public bool SuctionGasFlag = true;
        public string Norm = null;

        public int LegendTextID1;
        public int LegendTextID2;
        public int LegendTextID3;

        private int informationText1TextResourceID;
        private int informationText2TextResourceID;

        private VapCapacityDataAxisGroup _capacityDataTranscriticalAxisGroup;
        private VapCapacityDataAxisGroup _capacityDataSubcriticalAxisGroup;
        private Article _article;
        private VapRefrigerant _vapRefrigerant;
        private LegendText _legendText1;
        private TextResource _informationText1TextResource;
        private LegendText _legendText2;
        private LegendText _legendText3;


        /// <summary>
        /// Fills every limit slot with a zero point so no index is null before Load runs; Load
        /// replaces each slot with a fresh point anyway.
        /// </summary>
        public VapCapacityData()
        {
            for (var i = 0; i < ApplicationLimits.Length; i++)
                ApplicationLimits[i] = new PointAL();

            for (var i = 0; i < ApplicationLimits1.Length; i++)
                ApplicationLimits1[i] = new PointAL();

            for (var i = 0; i < ApplicationLimits2.Length; i++)
                ApplicationLimits2[i] = new PointAL();

        }

        /// <summary>
        /// Runs the database command VapCapacityDataCreateLinkInRange with the range's ID and
        /// ArticleID plus this data's ID and refrigerant ID; both objects must already carry their
        /// IDs, so store them first.
        /// </summary>
        public static void LinkDataToRange(VapCapacityData data, VapCapacityDataRange range)
        {
            AppHost.Host.Current.DataQuerier.ExecuteNonQuery("VapCapacityDataCreateLinkInRange",
                                                             new AdoNetSqlParameterCollection(new DbParameter[]
                                                             {
                                                                 AppHost.Host.Current.DataQuerier.CreateParameter(
                                                                     "VapCapacityDataRangeID", range.ID),
                                                                 AppHost.Host.Current.DataQuerier.CreateParameter(
                                                                     "VapCapacityDataID", data.ID),
                                                                 AppHost.Host.Current.DataQuerier.CreateParameter(
                                                                     "ArticleID", range.ArticleID),
                                                                 AppHost.Host.Current.DataQuerier.CreateParameter(
                                                                     "VapRefrigerantID", data.VapRefrigerantID)
                                                             }));
        }

        /// <summary>
        /// Like LinkDataToRange, but runs VapCapacityDataMoveToRange and passes no refrigerant ID.
        /// </summary>
        public static void MoveDataToRange(VapCapacityData data, VapCapacityDataRange range)
        {
            AppHost.Host.Current.DataQuerier.ExecuteNonQuery("VapCapacityDataMoveToRange",
                                                             new AdoNetSqlParameterCollection(new DbParameter[]
                                                             {
                                                                 AppHost.Host.Current.DataQuerier.CreateParameter(
                                                                     "VapCapacityDataRangeID", range.ID),
                                                                 AppHost.Host.Current.DataQuerier.CreateParameter(
                                                                     "VapCapacityDataID", data.ID),
                                                                 AppHost.Host.Current.DataQuerier.CreateParameter(
                                                                     "ArticleID", range.ArticleID)
                                                             }));
        }

        /// <summary>
        /// Reads the row with the given ID from the Certifications table and passes it to Load,
        /// which reads it with the same column names it uses for this class's own table.
        /// </summary>
        public void LoadCertifications(int id_)
        {
            DataRow row = AppHost.Host.Current.DataQuerier.ExecuteRow(string.Format(
                                                                          "SELECT * FROM [{0}] WHERE [ID]={1}",
                                                                          "Certifications", id_));
            Load(row);
        }

        public override void Delete()
        {
            if (IsEmpty)
                return;

            // Unlike Store, this builds the SQL by formatting the ID into the text instead of
            // using a parameter.
            AppHost.Host.Current.DataQuerier.ExecuteNonQuery(string.Format("DELETE FROM [{0}] WHERE [ID]={1}", TableName, ID));
        }

        public override void Store()
        {
            using (var updater = AppHost.Host.Current.DataQuerier.CreateUpdater())
            {
                // The updater is opened on the row with this ID; the row it hands back is filled
                // by Store(row) and written by Update, which receives _id by reference so it can
                // set the ID.
                updater.Open("SELECT * FROM [VapCapacityData] WHERE ID= @ID",
                             AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                                 AppHost.Host.Current.DataQuerier.CreateParameter("@ID", ID)));
                DataRow row = updater.CheckGetOrAddNewRow();

                Store(row);
                updater.Update(ref _id, TableName);
            }
        }

        public override string ToString()
        {
            // Yields "<Ashrae>, <ID>" when the refrigerant resolves, such as "R1, 17" for a
            // refrigerant whose Ashrae value is R1 and ID 17, otherwise just "17".
            VapRefrigerant r = VapRefrigerant;
            if (r != null)
                return string.Format("{0}, {1}", r.Ashrae, ID);
            return ID.ToString();
        }

        public static string TableName
        {
            get { return "VapCapacityData"; }
        }

        public int InformationText1TextResourceID
        {
            get { return informationText1TextResourceID; }
            set { informationText1TextResourceID = value; }
        }

        public int InformationText2TextResourceID
        {
            get { return informationText2TextResourceID; }
            set { informationText2TextResourceID = value; }
        }

        /// <summary>
        /// For ID 42 this gives "VapApplicationLimits.42.png"; an empty record gives null.
        /// </summary>
        public string CalculatedImageFile
        {
            get
            {
                if (IsEmpty)
                    return null;
                return string.Format("VapApplicationLimits.{0}.png", ID);
            }
        }

        /// <summary>
        /// The article is looked up once and cached; changing ArticleID afterwards does not refresh
        /// the cached object, and a null lookup result is not cached, so it is retried on the next
        /// access.
        /// </summary>
        public Article Article
        {
            get
            {
                if (_article == null)
                    _article = AppHost.Host.Current.DboManager.GetArticleByID(ArticleID);
                return _article;
            }
        }

        /// <summary>
        /// Cached the same way as Article, so the refrigerant ID must be set before the first
        /// access for the lookup to use it.
        /// </summary>
        public VapRefrigerant VapRefrigerant
        {
            get
            {
                if (_vapRefrigerant == null)
                    _vapRefrigerant = AppHost.Host.Current.DboManager.GetVapRefrigerantByID(VapRefrigerantID);
                return _vapRefrigerant;
            }
        }

        /// <summary>
        /// Looked up by the subcritical axis-group id read in Load and cached once found.
        /// </summary>
        public VapCapacityDataAxisGroup CapacityDataSubcriticalAxisGroup
        {
            get
            {
                if (_capacityDataSubcriticalAxisGroup == null)
                    _capacityDataSubcriticalAxisGroup =
                        AppHost.Host.Current.DboManager.GetVapCapacityDataAxisGroupByID(
                            _vapCapacityDataSubcriticalAxisGroupId);
                return _capacityDataSubcriticalAxisGroup;
            }
        }

        public VapCapacityDataAxisGroup CapacityDataTranscriticalAxisGroup
        {
            get
            {
                if (_capacityDataTranscriticalAxisGroup == null)
                    _capacityDataTranscriticalAxisGroup =
                        AppHost.Host.Current.DboManager.GetVapCapacityDataAxisGroupByID(
                            _vapCapacityDataTranscriticalAxisGroupId);
                return _capacityDataTranscriticalAxisGroup;
            }
        }

        /// <summary>
        /// True only when GetValidApplicationLimits leaves at least one point, so ten zero points
        /// give false.
        /// </summary>
        public bool HasValidApplicationLimits
        {
            get
            {
                PointAL[] points = ValidApplicationLimits;
                if (points != null && points.Length > 0)
                    return true;

                return false;
            }
        }

        public bool HasValidApplicationLimits1
        {
            get
            {
                PointAL[] points = ValidApplicationLimits1;
                if (points != null && points.Length > 0)
                    return true;

                return false;
            }
        }

        public bool IsLinkedCapacityData
        {
            get { return linkedFromID > 0; }
        }

        public int LinkedFromID
        {
            get { return linkedFromID; }
            set { linkedFromID = value; }
        }

        /// <summary>
        /// Not cached: when linked, each access looks up the record named by LinkedFromID;
        /// otherwise it returns this object.
        /// </summary>
        public VapCapacityData EffectiveVapCapacityData
        {
            get
            {
                if (IsLinkedCapacityData)
                    return AppHost.Host.Current.DboManager.GetVapCapacityDataByID(linkedFromID);
                return this;
            }
        }

        public bool HasValidApplicationLimits2
        {
            get
            {
                PointAL[] points = ValidApplicationLimits2;
                if (points != null && points.Length > 0)
                    return true;

                return false;
            }
        }

        public PointAL[] ValidApplicationLimits
        {
            get { return GetValidApplicationLimits(ApplicationLimits); }
        }

        public PointAL[] ValidApplicationLimits1
        {
            get { return GetValidApplicationLimits(ApplicationLimits1); }
        }

        public PointAL[] ValidApplicationLimits2
        {
            get { return GetValidApplicationLimits(ApplicationLimits2); }
        }

        /// <summary>
        /// Only InformationText1 has a resolving property; the second text-resource id is stored
        /// and copied but not looked up here.
        /// </summary>
        public TextResource InformationText1TextResource
        {
            get
            {
                if (_informationText1TextResource == null)
                    _informationText1TextResource =
                        AppHost.Host.Current.DboManager.GetTextResourceByID(InformationText1TextResourceID);
                return _informationText1TextResource;
            }
        }

        /// <summary>
        /// The three legend getters follow the same pattern: look up by id on first access, cache
        /// when found.
        /// </summary>
        public LegendText LegendText1
        {
            get
            {
                if (_legendText1 == null)
                    _legendText1 = AppHost.Host.Current.DboManager.GetLegendTextByID(LegendTextID1);
                return _legendText1;
            }
        }

        public LegendText LegendText2
        {
            get
            {
                if (_legendText2 == null)
                    _legendText2 = AppHost.Host.Current.DboManager.GetLegendTextByID(LegendTextID2);
                return _legendText2;
            }
        }

        public LegendText LegendText3
        {
            get
            {
                if (_legendText3 == null)
                    _legendText3 = AppHost.Host.Current.DboManager.GetLegendTextByID(LegendTextID3);
                return _legendText3;
            }
        }

        public bool HasInformationText1TextResource
        {
            get { return InformationText1TextResourceID > 0; }
        }

        public override void Load(DataRow row)
        {
            // The base class always receives the row; this class reads its own columns only when
            // the row is not null.
            base.Load(row);

            if (row != null)
            {
                DBHelper.ReadField(out _id, row["ID"]);
                DBHelper.ReadField(out ArticleID, row["ArticleID"]);
                DBHelper.ReadField(out VapRefrigerantID, row["VapRefrigerantID"]);
                DBHelper.ReadField(out _vapCapacityDataTranscriticalAxisGroupId,
                                   row["VapCapacityDataTranscriticalAxisGroupID"]);
                DBHelper.ReadField(out _vapCapacityDataSubcriticalAxisGroupId,
                                   row["VapCapacityDataSubcriticalAxisGroupID"]);
                DBHelper.ReadField(out SuctionGasValue, row["SuctionGasValue"]);
                DBHelper.ReadField(out SuctionGasFlag, row["SuctionGasFlag"]);
                DBHelper.ReadField(out Norm, row["Norm"]);
                DBHelper.ReadField(out LegendTextID1, row["LegendTextID1"]);
                DBHelper.ReadField(out LegendTextID2, row["LegendTextID2"]);
                DBHelper.ReadField(out LegendTextID3, row["LegendTextID3"]);
                // The range id comes from the VapCapacityDataRangeID column even though the field
                // is named RangeID.
                DBHelper.ReadField(out RangeID, row["VapCapacityDataRangeID"]);
                DBHelper.ReadField(out linkedFromID, row["LinkedFromID"]);
                DBHelper.ReadField(out informationText1TextResourceID, row["InformationText1TextResourceID"]);
                DBHelper.ReadField(out informationText2TextResourceID, row["InformationText2TextResourceID"]);

                int i;
                // Column numbers are one-based and two digits wide: index 0 reads
                // ApplicationLimit_01_t0 and ApplicationLimit_01_tc, index 9 reads
                // ApplicationLimit_10_t0.
                for (i = 0; i < ApplicationLimits.Length; i++)
                {
                    // A new point is created for each slot, so points loaded earlier and held
                    // elsewhere are not changed by a reload.
                    var pal = new PointAL();
                    DBHelper.ReadField(out pal.T0,
                                       row["ApplicationLimit_" + string.Format("{0:00}", i + 1) + "_t0"]);
                    DBHelper.ReadField(out pal.TC,
                                       row["ApplicationLimit_" + string.Format("{0:00}", i + 1) + "_tc"]);
                    ApplicationLimits[i] = pal;
                }

                for (i = 0; i < ApplicationLimits1.Length; i++)
                {
                    var pal = new PointAL();
                    DBHelper.ReadField(out pal.T0,
                                       row["ApplicationLimit1_" + string.Format("{0:00}", i + 1) + "_t0"]);
                    DBHelper.ReadField(out pal.TC,
                                       row["ApplicationLimit1_" + string.Format("{0:00}", i + 1) + "_tc"]);
                    ApplicationLimits1[i] = pal;
                }

                for (i = 0; i < ApplicationLimits2.Length; i++)
                {
                    var pal = new PointAL();
                    DBHelper.ReadField(out pal.T0,
                                       row["ApplicationLimit2_" + string.Format("{0:00}", i + 1) + "_t0"]);
                    DBHelper.ReadField(out pal.TC,
                                       row["ApplicationLimit2_" + string.Format("{0:00}", i + 1) + "_tc"]);
                    ApplicationLimits2[i] = pal;
                }

                // Capacities and drive powers use the same two-digit suffix scheme without the
                // _t0/_tc part, for example RefrigeratingSubcriticalCapacity_01.
                for (i = 0; i < RefrigeratingSubcriticalCapacities.Length; i++)
                {
                    DBHelper.ReadField(out RefrigeratingSubcriticalCapacities[i],
                                       row["RefrigeratingSubcriticalCapacity_" + string.Format("{0:00}", i + 1)]);
                }

                for (i = 0; i < RefrigeratingTranscriticalCapacities.Length; i++)
                {
                    DBHelper.ReadField(out RefrigeratingTranscriticalCapacities[i],
                                       row["RefrigeratingTranscriticalCapacity_" + string.Format("{0:00}", i + 1)]);
                }

                for (i = 0; i < DrivePowers.Length; i++)
                {
                    DBHelper.ReadField(out DrivePowers[i], row["DrivePower_" + string.Format("{0:00}", i + 1)]);
                }
            }
        }

        protected override void Store(DataRow row)
        {
            base.Store(row);

            // The ID column is not written here; the updater in Store() handles the ID.
            if (row != null)
            {
                row["ArticleID"] = DBHelper.WriteField(ArticleID);
                row["VapRefrigerantID"] = DBHelper.WriteField(VapRefrigerantID);
                row["VapCapacityDataTranscriticalAxisGroupID"] =
                    DBHelper.WriteField(_vapCapacityDataTranscriticalAxisGroupId);
                row["VapCapacityDataSubcriticalAxisGroupID"] = DBHelper.WriteField(_vapCapacityDataSubcriticalAxisGroupId);
                row["SuctionGasValue"] = DBHelper.WriteField(SuctionGasValue);
	            row["SuctionGasFlag"] = DBHelper.WriteField(SuctionGasFlag);
                row["Norm"] = DBHelper.WriteField(Norm);
                row["LegendTextID1"] = DBHelper.WriteField(LegendTextID1);
                row["LegendTextID2"] = DBHelper.WriteField(LegendTextID2);
                row["LegendTextID3"] = DBHelper.WriteField(LegendTextID3);
                row["LinkedFromID"] = DBHelper.WriteField(linkedFromID);
                // Only the two text-resource ids are written with TransformZeroIDToDBNull; the
                // legend, article, refrigerant, axis-group, link and range ids use the default
                // behaviour.
                row["InformationText1TextResourceID"] = DBHelper.WriteField(informationText1TextResourceID,
                                                                            NullBehaviour.
                                                                                TransformZeroIDToDBNull);
                row["InformationText2TextResourceID"] = DBHelper.WriteField(informationText2TextResourceID,
                                                                            NullBehaviour.
                                                                                TransformZeroIDToDBNull);
                row["VapCapacityDataRangeID"] = DBHelper.WriteField(RangeID);

                int i;
                // Writes back all ten slots of each array under the same column names Load reads,
                // including zero points that GetValidApplicationLimits ignores.
                for (i = 0; i < ApplicationLimits.Length; i++)
                {
                    row["ApplicationLimit_" + string.Format("{0:00}", i + 1) + "_t0"] =
                        DBHelper.WriteField(ApplicationLimits[i].T0);
                    row["ApplicationLimit_" + string.Format("{0:00}", i + 1) + "_tc"] =
                        DBHelper.WriteField(ApplicationLimits[i].TC);
                }

                for (i = 0; i < ApplicationLimits1.Length; i++)
                {
                    row["ApplicationLimit1_" + string.Format("{0:00}", i + 1) + "_t0"] =
                        DBHelper.WriteField(ApplicationLimits1[i].T0);
                    row["ApplicationLimit1_" + string.Format("{0:00}", i + 1) + "_tc"] =
                        DBHelper.WriteField(ApplicationLimits1[i].TC);
                }

                for (i = 0; i < ApplicationLimits2.Length; i++)
                {
                    row["ApplicationLimit2_" + string.Format("{0:00}", i + 1) + "_t0"] =
                        DBHelper.WriteField(ApplicationLimits2[i].T0);
                    row["ApplicationLimit2_" + string.Format("{0:00}", i + 1) + "_tc"] =
                        DBHelper.WriteField(ApplicationLimits2[i].TC);
                }

                for (i = 0; i < RefrigeratingSubcriticalCapacities.Length; i++)
                {
                    row["RefrigeratingSubcriticalCapacity_" + string.Format("{0:00}", i + 1)] =
                        DBHelper.WriteField(RefrigeratingSubcriticalCapacities[i]);
                }

                for (i = 0; i < RefrigeratingTranscriticalCapacities.Length; i++)
                {
                    row["RefrigeratingTranscriticalCapacity_" + string.Format("{0:00}", i + 1)] =
                        DBHelper.WriteField(RefrigeratingTranscriticalCapacities[i]);
                }

                for (i = 0; i < DrivePowers.Length; i++)
                {
                    row["DrivePower_" + string.Format("{0:00}", i + 1)] = DBHelper.WriteField(DrivePowers[i]);
                }
            }
        }

        /// <summary>
        /// Produces a new array, but the PointAL objects in it are the same instances as in the
        /// source, so changing a point's T0 or TC through one record changes it in the other.
        /// </summary>
        protected static object DeepClone(PointAL[] src)
        {
            if (src == null)
                return null;

            var holder = new ArrayList(src.Length);

            foreach (var pal in src)
                holder.Add(pal);

            return holder.ToArray(typeof (PointAL));
        }

        /// <summary>
        /// Returns the used points of an outline: it stops at the first later point equal to the
        /// first one and skips points that are zero in both coordinates. Example: (-10,30), (0,50),
        /// (0,0), (-10,30), (5,5) returns (-10,30), (0,50). A null or empty array is returned as
        /// is, not copied.
        /// </summary>
        private static PointAL[] GetValidApplicationLimits(PointAL[] data)
        {
            if (data == null || data.Length == 0)
                return data;

            var holder = new ArrayList();
            var first = data[0];
            var idx = 0;

            foreach (var pal in data)
            {
                // Index 0 is excluded from this check, since the first point always equals itself.
                if (idx > 0 && pal.T0 == first.T0 && pal.TC == first.TC)
                    break;

                // A point counts when either coordinate is non-zero, so (0,5) is kept and (0,0) is
                // skipped.
                if (pal.T0 != 0 || pal.TC != 0)
                    holder.Add(pal);

                idx++;
            }

            return (PointAL[]) holder.ToArray(typeof (PointAL));
        }

        #region ICloneable Members

        /// <summary>
        /// The clone starts as a fresh instance, so its lookup caches are empty and fill again on
        /// first access.
        /// </summary>
        public object Clone()
        {
            var vapCapacityData = new VapCapacityData();
            vapCapacityData.CopyFrom(this);
            return vapCapacityData;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            // src is not checked for null, so o must be a VapCapacityData.
            var src = o as VapCapacityData;

            // The ID is copied as well, so a clone refers to the same database row as its source
            // until the ID is changed.
            _id = src.ID;
            ArticleID = src.ArticleID;
            VapRefrigerantID = src.VapRefrigerantID;
            _vapCapacityDataTranscriticalAxisGroupId = src._vapCapacityDataTranscriticalAxisGroupId;
            _vapCapacityDataSubcriticalAxisGroupId = src._vapCapacityDataSubcriticalAxisGroupId;
            RangeID = src.RangeID;
            linkedFromID = src.linkedFromID;

            // The arrays are new, but for the limit arrays their PointAL entries are shared with
            // the source, as DeepClone copies references.
            ApplicationLimits = DeepClone(src.ApplicationLimits) as PointAL[];
            ApplicationLimits1 = DeepClone(src.ApplicationLimits1) as PointAL[];
            ApplicationLimits2 = DeepClone(src.ApplicationLimits2) as PointAL[];
            RefrigeratingSubcriticalCapacities = DeepClone(src.RefrigeratingSubcriticalCapacities) as double[];
            RefrigeratingTranscriticalCapacities = DeepClone(src.RefrigeratingTranscriticalCapacities) as double[];
            DrivePowers = DeepClone(src.DrivePowers) as double[];
            SuctionGasValue = src.SuctionGasValue;
            SuctionGasFlag = src.SuctionGasFlag;
            Norm = src.Norm;
            
            LegendTextID1 = src.LegendTextID1;
            LegendTextID2 = src.LegendTextID2;
            LegendTextID3 = src.LegendTextID3;

            // Cached related objects of this instance are not cleared, so after copying into an
            // existing object they may still reflect the old ids.
            InformationText1TextResourceID = src.InformationText1TextResourceID;
            InformationText2TextResourceID = src.InformationText2TextResourceID;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Sorts by refrigerant, then by ID; when either refrigerant cannot be resolved, ID alone
        /// decides. For example, two records with the same refrigerant and IDs 4 and 9 sort 4
        /// first.
        /// </summary>
        public int CompareTo(object obj)
        {
            var vapCapacityData = obj as VapCapacityData;

            VapRefrigerant r1 = VapRefrigerant;
            VapRefrigerant r2 = vapCapacityData.VapRefrigerant;

            if (r1 == null || r2 == null)
            {
                return _id.CompareTo(vapCapacityData.ID);
            }

            if (r1.CompareTo(r2) == 0)
            {
                return _id.CompareTo(vapCapacityData.ID);
            }

            return r1.CompareTo(r2);
        }

        #endregion
    }
}

#region PointAL

namespace Caldedex.Vap.Runtime.DataLayer.Vap
{
    /// <summary>
    /// A point of an application-limit outline with T0 and TC coordinates; the default (0,0) is
    /// what GetValidApplicationLimits treats as unused.
    /// </summary>
    public class PointAL
    {
        public double T0;
        public double TC;

        public PointAL()
        {
        }

        public PointAL(double t0, double tc)
        {
            T0 = t0;
            TC = tc;
        }
    }
}

#endregion
