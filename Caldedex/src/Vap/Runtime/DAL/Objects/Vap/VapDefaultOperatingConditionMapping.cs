/*
 * Links a product group and a refrigerant to up to four default operating conditions. Their IDs
 * are held in the K_, TK_, NK_ and plain VapDefaultOperatingConditionID columns, alongside a norm
 * string, a default-group flag and a column and row position. Load and Store copy these columns
 * between a DataRow and the properties, with Store writing through an updater keyed on ID. Each
 * referenced object is fetched through the host's DboManager on first read and cached. The setters
 * replace the cache and keep the matching ID in step, using 0 for null, and the Has...Condition
 * checks test only the IDs, so they need no lookup.
 */
using System.Data;

using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.DAL.Objects.ProductGroup;

using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;

namespace Caldedex.Vap.Runtime.DAL.Objects.Vap
{
    public class VapDefaultOperatingConditionMapping : DboBase
    {
        public VapDefaultOperatingConditionMapping(IVapHost appHost)
            : base(appHost)
        {
        }

        public override void Store()
        {
            using (IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
            {
                updater.Open("SELECT * FROM VapDefaultOperatingConditionMapping WHERE ID=@ID",
                              AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
                DataRow row = updater.CheckGetOrAddNewRow();
                row["ProductGroupID"] = DBHelper.WriteField(ProductGroupID);
                row["VapRefrigerantID"] = DBHelper.WriteField(VapRefrigerantID);
                row["K_VapDefaultOperatingConditionID"] = DBHelper.WriteField(K_VapDefaultOperatingConditionID);
                row["NK_VapDefaultOperatingConditionID"] = DBHelper.WriteField(NK_VapDefaultOperatingConditionID);
                row["TK_VapDefaultOperatingConditionID"] = DBHelper.WriteField(TK_VapDefaultOperatingConditionID);
                row["VapDefaultOperatingConditionID"] = DBHelper.WriteField(VapDefaultOperatingConditionID);
                row["Norm"] = DBHelper.WriteField(Norm);
                row["IsDefaultProductGroup"] = DBHelper.WriteField(IsDefaultProductGroup);
                row["ProductGroupColumn"] = DBHelper.WriteField(ProductGroupColumn);
                row["ProductGroupRow"] = DBHelper.WriteField(ProductGroupRow);

                // The table name appears literally here and in the SELECT above. _id receives the
                // assigned ID for a new row.
                updater.Update(ref _id, "VapDefaultOperatingConditionMapping");
            }
        }

        public override void Load(DataRow row)
        {
            // There is no null-row check. Every column named below must exist in the row, or
            // DataRow indexing throws.
            base.Load(row);

            ProductGroupID = DBHelper.ReadFieldInteger(row["ProductGroupID"]);
            VapRefrigerantID = DBHelper.ReadFieldInteger(row["VapRefrigerantID"]);
            K_VapDefaultOperatingConditionID = DBHelper.ReadFieldInteger(row["K_VapDefaultOperatingConditionID"]);
            TK_VapDefaultOperatingConditionID = DBHelper.ReadFieldInteger(row["TK_VapDefaultOperatingConditionID"]);
            NK_VapDefaultOperatingConditionID = DBHelper.ReadFieldInteger(row["NK_VapDefaultOperatingConditionID"]);
            VapDefaultOperatingConditionID = DBHelper.ReadFieldInteger(row["VapDefaultOperatingConditionID"]);
            Norm = DBHelper.ReadFieldString(row["Norm"]);
            IsDefaultProductGroup = DBHelper.ReadFieldBoolean(row["IsDefaultProductGroup"]);
            ProductGroupColumn = DBHelper.ReadFieldInteger(row["ProductGroupColumn"]);
            ProductGroupRow = DBHelper.ReadFieldInteger(row["ProductGroupRow"]);
        }

        /// <summary>
        /// An ID of 0 means no linked condition; the setters store 0 for null, and the
        /// Has...Condition checks require a value above 0.
        /// </summary>
        public int K_VapDefaultOperatingConditionID { get; set; }
        public int TK_VapDefaultOperatingConditionID { get; set; }
        public int NK_VapDefaultOperatingConditionID { get; set; }
        public int VapRefrigerantID { get; set; }
        public int ProductGroupID { get; set; }

        public int VapDefaultOperatingConditionID { get; set; }

        public string Norm { get; set; }

        public bool IsDefaultProductGroup { get; set; }
        public int ProductGroupColumn { get; set; }
        public int ProductGroupRow { get; set; }

        private ProductGroup.ProductGroup _productGroup;
        /// <summary>
        /// There is no setter, so the cached group is not refreshed if ProductGroupID changes
        /// later. A null lookup result is not cached and is fetched again on the next read.
        /// </summary>
        public ProductGroup.ProductGroup ProductGroup => _productGroup ?? (_productGroup = AppHost.DboManager.GetProductGroupByID(ProductGroupID));

        private VapRefrigerant _vapRefrigerant;
        public VapRefrigerant VapRefrigerant 
        {
            // A null result from the manager is not cached, so each read repeats the lookup.
            get { return _vapRefrigerant ?? (_vapRefrigerant = AppHost.DboManager.GetVapRefrigerantByID(VapRefrigerantID)); }
            set
            {
                _vapRefrigerant = value;
                // Setting null clears the cache and sets the ID to 0, so the next get looks up ID
                // 0.
                VapRefrigerantID = value == null ? 0 : value.ID;
            }
        }

        /// <summary>
        /// The four condition properties follow the same pattern as VapRefrigerant, and each is
        /// paired with its own ID column.
        /// </summary>
        private VapDefaultOperatingCondition _vapDefaultOperatingConditionK;
        public VapDefaultOperatingCondition VapDefaultOperatingConditionK 
        {
            get { return _vapDefaultOperatingConditionK ?? (_vapDefaultOperatingConditionK = AppHost.DboManager.GetVapDefaultOperatingConditionByID(K_VapDefaultOperatingConditionID)); }
            set
            {
                _vapDefaultOperatingConditionK = value;
                K_VapDefaultOperatingConditionID = value == null ? 0 : value.ID;
            }
        }

        private VapDefaultOperatingCondition _vapDefaultOperatingConditionTK;
        public VapDefaultOperatingCondition VapDefaultOperatingConditionTK
        {
            get { return _vapDefaultOperatingConditionTK ?? (_vapDefaultOperatingConditionTK = AppHost.DboManager.GetVapDefaultOperatingConditionByID(TK_VapDefaultOperatingConditionID)); }
            set
            {
                _vapDefaultOperatingConditionTK = value;
                TK_VapDefaultOperatingConditionID = value == null ? 0 : value.ID;
            }
        }

        private VapDefaultOperatingCondition _vapDefaultOperatingConditionNK;
        public VapDefaultOperatingCondition VapDefaultOperatingConditionNK
        {
            get { return _vapDefaultOperatingConditionNK ?? (_vapDefaultOperatingConditionNK = AppHost.DboManager.GetVapDefaultOperatingConditionByID(NK_VapDefaultOperatingConditionID)); }
            set
            {
                _vapDefaultOperatingConditionNK = value;
                NK_VapDefaultOperatingConditionID = value == null ? 0 : value.ID;
            }
        }

        private VapDefaultOperatingCondition _vapDefaultOperatingCondition;
        /// <summary>
        /// Maps to VapDefaultOperatingConditionID and, unlike the other three conditions, has no
        /// Has... check.
        /// </summary>
        public VapDefaultOperatingCondition DefaultCondition
        {
            get { return _vapDefaultOperatingCondition ?? (_vapDefaultOperatingCondition = AppHost.DboManager.GetVapDefaultOperatingConditionByID(VapDefaultOperatingConditionID)); }
            set
            {
                _vapDefaultOperatingCondition = value;
                VapDefaultOperatingConditionID = value == null ? 0 : value.ID;
            }
        }

        /// <summary>
        /// Any ID of 0 or below counts as no condition, which matches the 0 the setter stores for
        /// null.
        /// </summary>
        public bool HasKCondition
        {
            get { return K_VapDefaultOperatingConditionID > 0; }
        }

        public bool HasTKCondition
        {
            get { return TK_VapDefaultOperatingConditionID > 0; }
        }

        public bool HasNKCondition
        {
            get { return NK_VapDefaultOperatingConditionID > 0; }
        }
    }
}
