/*
 * Represents one link row between an air-cooled condenser and a refrigerant, carrying four
 * capacity values stored in the columns CondenserCapacity_01 to CondenserCapacity_04. It loads,
 * stores and deletes itself through the host's data querier, following the same steps as the
 * condenser class. The linked condenser and refrigerant are fetched on first access and cached
 * after that. Ordering compares the condenser first, then the refrigerant, then the first
 * capacity.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Base;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;

namespace Caldedex.Vap.Runtime.DAL.Objects.Vap
{
    public class VapAirCooledCondensersRefrigerant : DboBase, ICloneable, IComparable
    {
        public int VapAirCooledCondenserID;
        public int VapRefrigerantID;
        
        public void Load(int id_)
        {
            DataRow row = AppHost.DataQuerier.ExecuteRow(string.Format("SELECT * FROM [{0}] WHERE [ID]={1}", TableName, id_));
            Load(row);
        }

        public override void Delete()
        {
            if (IsEmpty == false)
                AppHost.DataQuerier.ExecuteNonQuery(string.Format("DELETE FROM [{0}] WHERE [ID]={1}", TableName, ID));
        }

        public override void Store()
        {
            using (IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
            {
                updater.Open("SELECT * FROM [VapAirCooledCondensersRefrigerants] WHERE ID= @ID",
                    AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
                DataRow row = updater.CheckGetOrAddNewRow();
                Store(row);

                updater.Update(ref this._id, TableName);
            }
        }

        public override string ToString()
        {
            // Each getter may query the database on its first call.
            VapAirCooledCondenser r = VapAirCooledCondenser;
            VapRefrigerant re = VapRefrigerant;
            // Shows the ID followed by whichever linked objects are present, and falls back to the
            // ID alone when neither is.
            if (r != null && re != null)
                return string.Format("{0}, {1}, {2}", this.ID, r, re);
            if (r != null)
                return string.Format("{0}, {1}", this.ID, r);
            if (re != null)
                return string.Format("{0}, {1}", this.ID, re);
            return this.ID.ToString();
        }

        private VapAirCooledCondenser _vapAirCooledCondenser;
        public VapAirCooledCondenser VapAirCooledCondenser
        {
            get 
            {
                // Built once from VapAirCooledCondenserID, so changing that ID later does not
                // refresh it. The object is created before Load, so this getter never returns
                // null, even when no row exists.
                if (_vapAirCooledCondenser == null)
                {
                    _vapAirCooledCondenser = new VapAirCooledCondenser(AppHost);
                    _vapAirCooledCondenser.Load(VapAirCooledCondenserID);
                }
                return _vapAirCooledCondenser; 
            }
        }

        /// <summary>
        /// Fixed at four entries. Load and Store loop over Length, so index 0 maps to
        /// CondenserCapacity_01 and index 3 to CondenserCapacity_04.
        /// </summary>
        public double[] CondenserCapacities = new double[4];

        public VapAirCooledCondensersRefrigerant(IVapHost appHost)
            : base(appHost)
        {
        }

        private VapRefrigerant _vapRefrigerant;
        /// <summary>
        /// Cached after the first lookup. If the manager returns null, ?? sees null again and the
        /// lookup repeats on every access.
        /// </summary>
        public VapRefrigerant VapRefrigerant => _vapRefrigerant ?? (_vapRefrigerant = AppHost.DboManager.GetVapRefrigerantByID(VapRefrigerantID));

        #region DataRow responsibility

        public override void Load(DataRow row)
        {
            base.Load(row);
            if (row == null) return;

            // _id and the two ID fields are read directly because ReadField takes out parameters.
            DBHelper.ReadField(out this._id, row["ID"]);
            DBHelper.ReadField(out this.VapAirCooledCondenserID, row["VapAirCooledCondenserID"]);
            DBHelper.ReadField(out this.VapRefrigerantID, row["VapRefrigerantID"]);
            for (int i = 0; i < CondenserCapacities.Length; i++)
            {
                double d;
                // {0:00} pads the number to two digits, so i = 0 reads column
                // CondenserCapacity_01.
                DBHelper.ReadField(out d, row["CondenserCapacity_" + string.Format("{0:00}", i + 1)]);
                CondenserCapacities[i] = d;
            }

        }

        protected override void Store(DataRow row)
        {
            base.Store(row);
            if (row == null) return;

            // ID is not written here; Store() gets it from the updater.
            row["VapAirCooledCondenserID"] = DBHelper.WriteField(this.VapAirCooledCondenserID);
            row["VapRefrigerantID"] = DBHelper.WriteField(this.VapRefrigerantID);
            for (int i = 0; i < CondenserCapacities.Length; i++)
            {
                row["CondenserCapacity_" + string.Format("{0:00}", i + 1)] = DBHelper.WriteField(CondenserCapacities[i]);
            }
        }


        #endregion DataRow responsibility

        public string TableName
        {
            get { return "VapAirCooledCondensersRefrigerants"; }
        }

        #region ICloneable Members

        public object Clone()
        {
            VapAirCooledCondensersRefrigerant r = new VapAirCooledCondensersRefrigerant(AppHost);
            r.CopyFrom(this);
            return r;
        }

        #endregion

        #region IDboBase Members

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            VapAirCooledCondensersRefrigerant p = o as VapAirCooledCondensersRefrigerant;

            System.Diagnostics.Debug.Assert(p != null);

            this._id = p._id;
            this.VapAirCooledCondenserID = p.VapAirCooledCondenserID;
            this.VapRefrigerantID = p.VapRefrigerantID;
            // The as cast yields null if DeepClone returns anything other than a double array. The
            // cached condenser and refrigerant are not copied, so the clone fetches them from its
            // own IDs on first access.
            this.CondenserCapacities = DeepClone(p.CondenserCapacities) as double[];
        }
        #endregion IDboBase Members

        #region IComparable Members

        public int CompareTo(object obj)
        {
            VapAirCooledCondensersRefrigerant r = obj as VapAirCooledCondensersRefrigerant;

            System.Diagnostics.Debug.Assert(r != null);

            // These getters may trigger the database lookups for both objects.
            VapAirCooledCondenser x1 = this.VapAirCooledCondenser;
            VapAirCooledCondenser x2 = r.VapAirCooledCondenser;
            VapRefrigerant y1 = this.VapRefrigerant;
            VapRefrigerant y2 = r.VapRefrigerant;

            // Orders by condenser name, then by refrigerant, then by the first capacity only. Two
            // links that match on these compare as 0 even when their other three capacities
            // differ. A null refrigerant in y1 makes the second comparison throw.
            if (x1.CompareTo(x2) == 0)
            {
                if (y1.CompareTo(y2) == 0)
                {
                    return this.CondenserCapacities[0].CompareTo(r.CondenserCapacities[0]);
                }
                else
                {
                    return y1.CompareTo(y2);
                }
            }
            else
            {
                return x1.CompareTo(x2);
            }
        }

        #endregion
    }
}
