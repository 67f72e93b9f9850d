/*
 * Persists a named group of technical data descriptions in the TechnicalDataGroups table: a title
 * in several languages and a sort position. Load, Store and Delete follow the same pattern as the
 * other data objects, with the updater writing the row back and refreshing the ID. Descriptions
 * asks the manager for the group's members, Clone copies a group including its ID, and CompareTo
 * sorts groups by OrderPosition.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Base;
using Zeta.EnterpriseLibrary.Data;

namespace Caldedex.Vap.Runtime.DAL.Objects.TechnicalData
{
  public class TechnicalDataGroup : DboBase, ICloneable, IComparable
  {
    #region fields

    public BLL.Collections.LanguageStringCollection TitleMl;
    public int OrderPosition;

    #endregion

    #region construction

    public TechnicalDataGroup(IVapHost appHost)
      : base(appHost)
    {
      // A new group is placed after the highest existing position: if the highest is 3, it gets 4.
      OrderPosition = appHost.DboManager.GetHighestOrderPosition(TableName) + 1;

      TitleMl = new BLL.Collections.LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
    }

    #endregion

    #region methods

    public override void Delete()
    {
      if (!IsEmpty)
      {
        AppHost.DataQuerier.ExecuteNonQuery("DELETE FROM [TechnicalDataGroups] WHERE [ID]=@ID",
                                            AppHost.DataQuerier.
                                              CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
      }
    }

    public override void Store()
    {
      using (var updater = AppHost.DataQuerier.CreateUpdater())
      {
        // Selects the row with the current ID; Update receives _id by reference so that it can
        // write the stored ID back into this object.
        updater.Open("SELECT * FROM [TechnicalDataGroups] WHERE ID= @ID",
                     AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));

        var r = updater.CheckGetOrAddNewRow();

        Store(r);

        updater.Update(ref _id, TableName);
      } //   close the recordset
    }

    public override string ToString()
    {
      return Title;
    }
    
    #endregion
    
    #region properties

    private static string TableName
    {
      get { return "TechnicalDataGroups"; }
    }

    public string Title
    {
      get { return TitleMl.GetString(AppHost.Settings.DefaultLanguage); }
    }

    public TechnicalDataDescription[] Descriptions
    {
      // Queries the manager on every access; the array is not cached.
      get { return AppHost.DboManager.GetTechnicalDataDescriptionByTechnicalDataGroup(this); }
    }

    #endregion

    #region IDbo members

    public override void Load(DataRow row)
    {
      base.Load(row);
      if (row == null)
        return;

      // The ID and position are read from the row, then one title per language from the column
      // named Title plus that language's suffix.
      DBHelper.ReadField(out _id, row["ID"]);
      DBHelper.ReadField(out OrderPosition, row["OrderPosition"]);

      foreach (BLL.Collections.LanguageString ls in TitleMl)
      {
        string val;
        DBHelper.ReadField(out val, row["Title" + ls.DbFieldSuffix]);
        ls.Text = val;
      }
    }

    protected override void Store(DataRow row)
    {
      base.Store(row);
      if (row == null)
        return;

      // Only the position and the titles are written; the ID is left to the updater in Store().
      row["OrderPosition"] = DBHelper.WriteField(OrderPosition);

      foreach (BLL.Collections.LanguageString ls in TitleMl)
        row["Title" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
    }

    #endregion

    #region ICloneable Members

    public object Clone()
    {
      // The constructor queries the highest order position, but CopyFrom then overwrites it along
      // with the ID, so the clone points at the same database row as its source.
      var ret = new TechnicalDataGroup(AppHost);
      ret.CopyFrom(this);

      return ret;
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      var src = o as TechnicalDataGroup;
      if (src != null)
      {
        _id = src.ID;
        // The titles are cloned so that editing the copy's titles leaves the source unchanged.
        TitleMl = src.TitleMl.Clone() as BLL.Collections.LanguageStringCollection;
        OrderPosition = src.OrderPosition;
      }
    }

    #endregion

    public int CompareTo(object obj)
    {
      // Casting a different type throws InvalidCastException, and a null argument fails when its
      // OrderPosition is read.
      var other = (TechnicalDataGroup)obj;
      return OrderPosition.CompareTo(other.OrderPosition);
    }
  }
}
