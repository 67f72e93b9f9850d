/*
 * Maps one row of the TechnicalDataGroups table to an object holding an order position and a title
 * in several languages. Load reads the ID, position and one title column per language; Store
 * writes them back through an updater that finds the row by ID or adds one. Clone and CopyFrom
 * duplicate a group, and CompareTo sorts groups by position.
 */
using System;
using System.Data;
using System.Data.Common;

using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;

using Caldedex.Vap.Runtime;
using Caldedex.Vap.Runtime.Base;
using Caldedex.Vap.Runtime.Base.DataLayer;

using Caldedex.Runtime.Data;

namespace Caldedex.Runtime.DataLayer.TechnicalData {

  #region TechnicalDataGroup

  public class TechnicalDataGroup : DboBase, ICloneable, IComparable {

    public LanguageStringCollection TitleMl = new LanguageStringCollection(true);
    /// <summary>
    /// A new group takes the current highest position plus one, so it sorts after existing groups;
    /// Load overwrites this value.
    /// </summary>
    public int OrderPosition = AppHost.Host.Current.DboManager.GetHighestOrderPosition(TableName)+1;

    public override void Delete() {
      // An empty instance has no stored row, so there is nothing to delete.
      if (IsEmpty) {
        return;
      }

      AppHost.Host.Current.DataQuerier.ExecuteNonQuery(
        "DELETE FROM [TechnicalDataGroups] WHERE [ID]=@ID",
        AppHost.Host.Current.DataQuerier.CreateParameterCollection(
          AppHost.Host.Current.DataQuerier.CreateParameter("@ID", ID)
        )
      );
    }

    public override void Store() {
      using (IAdoNetUpdater updater = AppHost.Host.Current.DataQuerier.CreateUpdater()) {
        updater.Open(
          "SELECT * FROM [TechnicalDataGroups] WHERE ID= @ID",
          AppHost.Host.Current.DataQuerier.CreateParameterCollection(
            AppHost.Host.Current.DataQuerier.CreateParameter("@ID", ID)
          )
        );

        // Reuses the row found by ID or adds a new one, so Store serves both insert and update.
        DataRow row = updater.CheckGetOrAddNewRow();

        Store(row);

        // _id is passed by ref, so the updater may set it.
        updater.Update(ref _id, TableName);
      }
    }

    public override string ToString() {
      return Title;
    }

    public override void Load(DataRow row) {
      base.Load(row);

      if (row == null) {
        return;
      }

      string asString;

      DBHelper.ReadField(out this._id, row["ID"]);
      DBHelper.ReadField(out this.OrderPosition, row["OrderPosition"]);
      // Each language reads its own column, named "Title" plus its suffix.
      foreach (LanguageString ls in this.TitleMl) { DBHelper.ReadField(out asString, row["Title" + ls.DbFieldSuffix]); ls.Text = asString; }
    }

    protected override void Store(DataRow row) {
      base.Store(row);

      if (row == null) {
        return;
      }

      row["OrderPosition"] = DBHelper.WriteField(this.OrderPosition);
      foreach (LanguageString ls in this.TitleMl) { row["Title" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text); }
    }

    private static string TableName {
      get {
        return "TechnicalDataGroups";
      }
    }

    public string Title {
      get {
        return this.TitleMl.GetString();
      }
    }

    public TechnicalDataDescription[] Descriptions {
      get {
        return AppHost.Host.Current.DboManager.GetTechnicalDataDescriptionByTechnicalDataGroup(this);
      }
    }

    public object Clone() {
      TechnicalDataGroup result = new TechnicalDataGroup();

      result.CopyFrom(this);

      return result;
    }

    public override void CopyFrom(object o) {
      base.CopyFrom(o);

      TechnicalDataGroup template = o as TechnicalDataGroup;

      if (template != null) {
        // The ID is copied too, so a clone refers to the same database row.
        this._id = template.ID;
        // The clone gets a cloned title collection, not the template's own reference.
        this.TitleMl = template.TitleMl.Clone() as LanguageStringCollection;
        this.OrderPosition = template.OrderPosition;
      }
    }

    public int CompareTo(object obj) {
      // A non-TechnicalDataGroup argument fails the cast; for example, positions 3 and 5 give a
      // negative result.
      TechnicalDataGroup t = (TechnicalDataGroup) obj;
      return this.OrderPosition.CompareTo(t.OrderPosition);
    }
  }

  #endregion
}
