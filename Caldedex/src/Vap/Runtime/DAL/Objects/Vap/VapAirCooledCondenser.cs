/*
 * Maps one row of the VapAirCooledCondensers table to an object holding a name and the two numbers
 * Pvl50 and Pvl60, and loads, saves, deletes and copies that row through the host's data querier.
 * Load(int) fetches the row by ID and hands it to Load(DataRow). Store opens an updater on the row
 * with the current ID, fills it through Store(DataRow), writes it back and takes the assigned ID.
 * Two read-only properties run stored procedures to fetch the articles and refrigerant entries
 * linked to this condenser. Instances sort by name and clone into separate objects with the same
 * host.
 */
using System;
using System.Collections;
using System.Data;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;

namespace Caldedex.Vap.Runtime.DAL.Objects.Vap
{
    public class VapAirCooledCondenser : DboBase, ICloneable, IComparable
    {
        public string Name;

        public void Load(int id_)
        {
            // If the returned row is null, Load(DataRow) stops after the base load and leaves the
            // fields unchanged.
            DataRow row = AppHost.DataQuerier.ExecuteRow(string.Format("SELECT * FROM [{0}] WHERE [ID]={1}", TableName, id_));
            Load(row);
        }

        public override void Delete()
        {
            // No command runs while IsEmpty is true.
            if (IsEmpty == false)
                AppHost.DataQuerier.ExecuteNonQuery(string.Format("DELETE FROM [{0}] WHERE [ID]={1}", TableName, ID));
        }

        public override void Store()
        {
            using (IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater())
            {
                updater.Open("SELECT * FROM [VapAirCooledCondensers] WHERE ID= @ID",
                    AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
                // Gets the row for ID or adds a new one, so the same call serves both insert and
                // update.
                DataRow row = updater.CheckGetOrAddNewRow();
                Store(row);

                // _id is passed by reference so the updater can write back the ID of a newly added
                // row. TableName must name the same table as the SELECT above.
                updater.Update(ref this._id, TableName);
            }
        }

        public override string ToString()
        {
            // Name also drives sorting in CompareTo.
            return this.Name;
        }

        public Caldedex.Vap.Runtime.DAL.Objects.Article.Article[]LinkedArticles
        {
            get
            {
                // Returns null rather than an empty array when the condenser is empty, when the
                // query gives no table, or when no row loads into a non-empty article, so callers
                // must check for null.
                if (IsEmpty)
                    return null;
                DataTable table = AppHost.DataQuerier.ExecuteTable(string.Format("EXECUTE [GetVapAirCooledCondenserArticles] @VapAirCooledCondenserID={0}"
                    , ID));
                if (table == null)
                    return null;
                ArrayList arrrayList = new ArrayList(table.Rows.Count);
                foreach (DataRow row in table.Rows)
                {
                    Caldedex.Vap.Runtime.DAL.Objects.Article.Article article = new Caldedex.Vap.Runtime.DAL.Objects.Article.Article(AppHost);
                    article.Load(row);
                    // Rows that load into an empty article are dropped.
                    if (article.IsEmpty == false)
                        arrrayList.Add(article);

                }
                if (arrrayList.Count == 0)
                    return null;
                return (Caldedex.Vap.Runtime.DAL.Objects.Article.Article[])arrrayList.ToArray(typeof(Caldedex.Vap.Runtime.DAL.Objects.Article.Article));
            }
        }

        public VapAirCooledCondensersRefrigerant[] LinkedRefrigerants
        {
            get
            {
                // Same pattern as LinkedArticles: null for an empty condenser, a missing table, or
                // no usable rows.
                if (IsEmpty)
                    return null;
                DataTable table = AppHost.DataQuerier.ExecuteTable(string.Format("EXECUTE [GetVapAirCooledCondenserRefrigerants] @VapAirCooledCondenserID={0}"
                    , ID));
                if (table == null)
                    return null;
                ArrayList arrrayList = new ArrayList(table.Rows.Count);
                foreach (DataRow row in table.Rows)
                {
                    VapAirCooledCondensersRefrigerant r = new VapAirCooledCondensersRefrigerant(AppHost);
                    r.Load(row);
                    if (r.IsEmpty == false)
                        arrrayList.Add(r);

                }
                if (arrrayList.Count == 0)
                    return null;
                return (VapAirCooledCondensersRefrigerant[])arrrayList.ToArray(typeof(VapAirCooledCondensersRefrigerant));
            }
        }


        public VapAirCooledCondenser(IVapHost appHost)
            : base(appHost)
        {
        }

        public double Pvl50 { get; set; }

        public double Pvl60 { get; set; }

        #region DataRow responsibility

        public override void Load(DataRow row)
        {
            base.Load(row);
            // The base load runs even for a null row; only the fields below are skipped.
            if (row == null) return;

            // _id is read directly because ReadField takes an out parameter, which a property
            // cannot supply.
            DBHelper.ReadField(out this._id, row["ID"]);
            DBHelper.ReadField(out this.Name, row["Name"]);
            Pvl50 = DBHelper.ReadFieldDouble(row["Pvl50"]);
            Pvl60 = DBHelper.ReadFieldDouble(row["Pvl60"]);
        }

        protected override void Store(DataRow row)
        {
            base.Store(row);
            if (row == null) return;

            // ID is not written here; Store() gets it back from the updater instead.
            row["Name"] = DBHelper.WriteField(this.Name);
            row["Pvl50"] = DBHelper.WriteField(this.Pvl50);
            row["Pvl60"] = DBHelper.WriteField(this.Pvl60);
        }

        #endregion DataRow responsibility

        /// <summary>
        /// Used by Load(int), Delete and the update in Store. The SELECT in Store names the same
        /// table literally, so the two must change together.
        /// </summary>
        private static string TableName
        {
            get { return "VapAirCooledCondensers"; }
        }

        #region ICloneable Members

        public object Clone()
        {
            // The clone keeps the same ID, so storing it targets the same row as the original.
            VapAirCooledCondenser r = new VapAirCooledCondenser(AppHost);
            r.CopyFrom(this);
            return r;
        }

        #endregion

        #region IDboBase Members

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            VapAirCooledCondenser p = o as VapAirCooledCondenser;
            // Checked only in debug builds. Elsewhere a non-condenser argument leaves p null, and
            // the next line throws.
            System.Diagnostics.Debug.Assert(p != null);

            this._id = p._id;
            this.Name = p.Name;
            this.Pvl50 = p.Pvl50;
            this.Pvl60 = p.Pvl60;
        }
        #endregion IDboBase Members

        #region IComparable Members

        public int CompareTo(object obj)
        {
            VapAirCooledCondenser r = obj as VapAirCooledCondenser;
            System.Diagnostics.Debug.Assert(r != null);
            // Uses the culture-sensitive string comparison; a null Name on this object throws.
            return this.Name.CompareTo(r.Name);
        }

        #endregion

    }
}
