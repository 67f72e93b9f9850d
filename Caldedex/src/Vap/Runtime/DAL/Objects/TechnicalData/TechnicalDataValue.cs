/*
 * Persists one article's value for one technical data description in the TechnicalDataValues
 * table: a text in several languages, the article, description and footnote IDs, and a display
 * flag. The article, description and footnote are fetched from the manager by ID on first access
 * and kept once found. RecalcCalculatedFields passes the value to its description, which may
 * rewrite ValueMl and store it. CompareTo orders values by group position, then description
 * position, then ID.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Base;
using Zeta.EnterpriseLibrary.Data;

namespace Caldedex.Vap.Runtime.DAL.Objects.TechnicalData
{
  public class TechnicalDataValue : DboBase, ICloneable, IComparable
  {
    #region fields

    private int _articleId;
    private int _technicalDataDescriptionId;
    private BLL.Collections.LanguageStringCollection _valueMl;
    private int _footnoteId;
    private DAL.Objects.Misc.FootnoteTextBlock _footnote;
    private TechnicalDataDescription _technicalDataDescription;
    private DAL.Objects.Article.Article _article;
    /// <summary>
    /// A new value is displayed unless this is turned off.
    /// </summary>
    private bool _isForDisplay = true;

    #endregion

    #region construction

    public TechnicalDataValue(IVapHost appHost)
      : base(appHost)
    {
      _valueMl = new BLL.Collections.LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
    }

    #endregion

    #region methods

    public static void CopyFromArticleToArticle(DAL.Objects.Article.Article from, DAL.Objects.Article.Article to,
                                                IVapDataQuerier dataQuerier)
    {
      // Does nothing if either article is missing or both have the same ID; otherwise it runs the
      // stored procedure with both IDs written into the command text.
      if (from == null || to == null || from.ID == to.ID)
        return;

      dataQuerier.ExecuteNonQuery(string.Format("EXECUTE [CopyTechnicalDataValuesFromArticleToArticle] \r\n" +
                                                "\t\t\t\t\t@FromArticleID={0}, \r\n" +
                                                "\t\t\t\t\t@ToArticleID={1}", from.ID, to.ID));
    }

    /// <summary>
    /// If no description is found for the ID, nothing is recalculated.
    /// </summary>
    public void RecalcCalculatedFields()
    {
      var description = TechnicalDataDescription;
      if (description != null)
        description.Recalc(this);
    }

    public override void Delete()
    {
      if (!IsEmpty)
      {
        AppHost.DataQuerier.ExecuteNonQuery("DELETE FROM [TechnicalDataValues] WHERE [ID]=@ID",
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
        updater.Open("SELECT * FROM [TechnicalDataValues] WHERE ID= @ID",
                     AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));

        var r = updater.CheckGetOrAddNewRow();

        Store(r);

        updater.Update(ref _id, TableName);
      }
    }

    public override string ToString()
    {
      return Value;
    }

    #endregion

    #region IDbo members

    public override void Load(DataRow row)
    {
      base.Load(row);
      if (row == null)
        return;

      // Reads the IDs, flag and footnote ID, then one text per language from the column named
      // Value plus that language's suffix; already cached objects are not reset.
      DBHelper.ReadField(out _id, row["ID"]);
      DBHelper.ReadField(out _articleId, row["ArticleID"]);
      DBHelper.ReadField(out _technicalDataDescriptionId, row["TechnicalDataDescriptionID"]);
      DBHelper.ReadField(out _isForDisplay, row["IsForDisplay"]);
      DBHelper.ReadField(out _footnoteId, row["FootnoteID"]);

      foreach (BLL.Collections.LanguageString ls in _valueMl)
      {
        string val;
        DBHelper.ReadField(out val, row["Value" + ls.DbFieldSuffix]);
        ls.Text = val;
      }
    }

    protected override void Store(DataRow row)
    {
      base.Store(row);
      if (row == null)
        return;

      // The ID column is not written here; Store() leaves it to the updater.
      row["ArticleID"] = DBHelper.WriteField(_articleId);
      row["TechnicalDataDescriptionID"] = DBHelper.WriteField(_technicalDataDescriptionId);
      row["IsForDisplay"] = DBHelper.WriteField(_isForDisplay);
      row["FootnoteID"] = DBHelper.WriteField(_footnoteId);

      foreach (BLL.Collections.LanguageString ls in _valueMl)
        row["Value" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
    }

    #endregion

    #region properties

    private static string TableName
    {
      get { return "TechnicalDataValues"; }
    }

    public DAL.Objects.Article.Article Article
    {
      // A found article is cached; if the lookup returns null, nothing is cached and the next
      // access asks the manager again.
      get { return _article ?? (_article = AppHost.DboManager.GetArticleByID(_articleId)); }
    }

    public TechnicalDataDescription TechnicalDataDescription
    {
      get
      {
        return _technicalDataDescription ??
               (_technicalDataDescription =
                AppHost.DboManager.GetTechnicalDataDescriptionByID(_technicalDataDescriptionId));
      }
      // The setter changes the ID and the cached description together.
      set
      {
        // A null value resets the ID to 0.
        _technicalDataDescription = value;
        if (value == null)
          _technicalDataDescriptionId = 0;
        else
          _technicalDataDescriptionId = value.ID;
      }
    }

    public string Value
    {
      // Always reads the German text; formula key lookups and ToString rely on it.
      get { return _valueMl.GetString("de"); }
    }

    public DAL.Objects.Misc.FootnoteTextBlock Footnote
    {
      get { return _footnote ?? (_footnote = AppHost.DboManager.GetFootnoteTextBlockByID(_footnoteId)); }
    }

    public int ArticleID
    {
      get { return _articleId; }
      set { _articleId = value; }
    }

    public int TechnicalDataDescriptionID
    {
      get { return _technicalDataDescriptionId; }
      set { _technicalDataDescriptionId = value; }
    }

    public BLL.Collections.LanguageStringCollection ValueMl
    {
      get { return _valueMl; }
      set { _valueMl = value; }
    }

    public int FootnoteID
    {
      get { return _footnoteId; }
      set { _footnoteId = value; }
    }

    public bool IsForDisplay
    {
      get { return _isForDisplay; }
      set { _isForDisplay = value; }
    }

    public int FootnoteIndex
    {
      // Reads Index from the lazily fetched footnote, so it depends on FootnoteID pointing at an
      // existing footnote; HasFootnote checks the ID.
      get { return Footnote.Index; }
    }

    public bool HasFootnote
    {
      // Checks only that the ID is positive, without fetching the footnote.
      get { return FootnoteID > 0; }
    }

    #endregion

    #region ICloneable Members

    public object Clone()
    {
      // The ID is copied too, so the clone refers to the same row; cached article, description and
      // footnote are not copied and are fetched again on demand.
      var ret = new TechnicalDataValue(AppHost);
      ret.CopyFrom(this);

      return ret;
    }

    public override void CopyFrom(object o)
    {
      base.CopyFrom(o);

      var src = o as TechnicalDataValue;
      if (src != null)
      {
        _id = src.ID;
        _articleId = src._articleId;
        _isForDisplay = src._isForDisplay;
        _technicalDataDescriptionId = src._technicalDataDescriptionId;
        // The texts are cloned so that changes to the copy's values leave the source unchanged.
        _valueMl = src._valueMl.Clone() as BLL.Collections.LanguageStringCollection;
        _footnoteId = src._footnoteId;
      }
    }

    #endregion

    #region IComparable Members

    public int CompareTo(object obj)
    {
      // The cast yields null for another type, and the assertion only fires in debug builds. Both
      // values need a resolvable description and group. Example: group positions 2 and 5 give -3;
      // in the same group, description positions 4 and 1 give 3; if both match, the ID difference
      // decides.
      var other = obj as TechnicalDataValue;
      System.Diagnostics.Debug.Assert(other != null);

      var thisDescription = TechnicalDataDescription;
      var otherDescription = other.TechnicalDataDescription;
      var thisGroup = thisDescription.TechnicalDataGroup;
      var otherGroup = otherDescription.TechnicalDataGroup;

      if (thisGroup.OrderPosition == otherGroup.OrderPosition)
      {
        if (thisDescription.OrderPosition == otherDescription.OrderPosition)
          return _id - other.ID;

        return thisDescription.OrderPosition - otherDescription.OrderPosition;
      }

      return thisGroup.OrderPosition - otherGroup.OrderPosition;
    }

    #endregion
  }
}
