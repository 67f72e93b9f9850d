/*
 * Persists one technical data field definition in the TechnicalDataDescriptions table: a title and
 * a formula in several languages, a unit, three visibility flags, a sort position, an object ID
 * and a type. Loading and saving follow the base class pattern: the public Store opens the row by
 * ID, the protected Store(DataRow) fills its columns, and the updater writes it back and refreshes
 * the ID. For calculated descriptions, Recalc clones the formula, replaces each {ObjectID} key
 * with the article's value carrying that object ID, then evaluates each <$=...$> tag, and assigns
 * and stores the result on the given value. CompareTo orders descriptions by OrderPosition.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Base;
using Zeta.EnterpriseLibrary.Data;

namespace Caldedex.Vap.Runtime.DAL.Objects.TechnicalData
{
  public class TechnicalDataDescription : DboBase, IComparable
  {
    #region enums

    public enum TypeEnum
    {
      Unknown,
      Text,
      Float,
      Integer,
      Calculated,
      Placeholder
    }

    #endregion

    #region fields

    public int TechnicalDataGroupID;

    public BLL.Collections.LanguageStringCollection TitleMl;
    public BLL.Collections.LanguageStringCollection FormulaMl;

    public string Unit;

    /// <summary>
    /// Visibility flags for the three outputs; they start as true for a new description, and
    /// VisibilityString encodes them as letters.
    /// </summary>
    public bool IsVisibleInternet = true;
    public bool IsVisiblePrintedCatalogue = true;
    public bool IsVisibleVap = true;
    /// <summary>
    /// Sort key used by CompareTo; a new description is placed after the highest existing position.
    /// </summary>
    public int OrderPosition;
    /// <summary>
    /// Key that other descriptions' formulas use as {ObjectID}; IsObjectIDValid requires it to be
    /// non-blank and unique in the table.
    /// </summary>
    public string ObjectID;
    public TypeEnum Type;

    #endregion

    #region construction

    public TechnicalDataDescription(IVapHost appHost)
      : base(appHost)
    {
      // Appends the new description at the end: if the highest stored position is 7, this one gets
      // 8. Load later overwrites it for descriptions read from the database.
      OrderPosition = appHost.DboManager.GetHighestOrderPosition(TableName) + 1;

      // The languages in these collections decide which Title and Formula columns Load and Store
      // touch, one column per DbFieldSuffix.
      TitleMl = new BLL.Collections.LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
      FormulaMl = new BLL.Collections.LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
    }

    #endregion

    #region methods

    /// <summary>
    /// Maps each type to a German display label; a value with no case of its own reaches the
    /// default branch, which asserts in debug builds and returns null.
    /// </summary>
    public static string ConvertTypeEnumToString(TypeEnum type)
    {
      switch (type)
      {
        case TypeEnum.Unknown:
          return "Unbekannt";
        case TypeEnum.Text:
          return "Text";
        case TypeEnum.Float:
          return "Fließkommazahl";
        case TypeEnum.Integer:
          return "Ganzzahlig";
        case TypeEnum.Calculated:
          return "Berechnet";
        default:
          System.Diagnostics.Debug.Assert(false);
          return null;
      }
    }

    /// <summary>
    /// Only Calculated descriptions do anything here; for other types the value is neither changed
    /// nor stored. Keys are substituted before expressions are evaluated, so expressions see the
    /// looked-up numbers.
    /// </summary>
    public void Recalc(TechnicalDataValue val)
    {
      if (Type == TypeEnum.Calculated)
      {
        var fieldval = RecalcCalculated(val);
        PropagateCalculatedField(val, fieldval);
        val.Store();
      }
    }

    /// <summary>
    /// Scans every row of the given group and loads the first whose German title equals the
    /// argument, ignoring case; if none matches, the object is left unchanged.
    /// </summary>
    public void LoadByTitleDeIntelli(int group_id, string title)
    {
      var dt = AppHost.DataQuerier.ExecuteTable(
        String.Format("SELECT * FROM [{0}] WHERE [TechnicalDataGroupID]={1}", TableName, group_id));

      foreach (DataRow r in dt.Rows)
      {
        string this_title = Convert.ToString(r["Title_de"]);
        if (String.Equals(title, this_title, StringComparison.OrdinalIgnoreCase))
        {
          Load(r);
          return;
        }
      }
    }

    /// <summary>
    /// Runs only for an object that is not empty, and removes just the row with this ID.
    /// </summary>
    public override void Delete()
    {
      if (!IsEmpty)
      {
        AppHost.DataQuerier.ExecuteNonQuery("DELETE FROM [TechnicalDataDescriptions] WHERE [ID]=@ID",
                                            AppHost.DataQuerier.
                                              CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
      }
    }

    public override void Store()
    {
      // The query selects the row with the current ID; Update takes _id by reference so that it
      // can write the stored row's ID back into this object.
      using (var updater = AppHost.DataQuerier.CreateUpdater())
      {
        updater.Open("SELECT * FROM [TechnicalDataDescriptions] WHERE ID= @ID",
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

    /// <summary>
    /// The checks short-circuit, so a null or whitespace-only ObjectID is rejected without querying
    /// the database.
    /// </summary>
    public bool IsObjectIDValid
    {
      get { return ((ObjectID != null) && (ObjectID.Trim().Length > 0) && IsObjectIDUnique); }
    }

    public bool IsObjectIDUnique
    {
      get
      {
        // An unsaved object counts every row with this ObjectID; a saved one leaves out its own
        // row, so storing an unchanged object does not clash with itself. Example: two rows hold
        // "X" and one is this object, so the count is 1 and the result is false. A null count is
        // treated as unique.
        if (IsEmpty)
        {
          var val = AppHost.DataQuerier.ExecuteValue("SELECT COUNT(*) FROM [" + TableName + "] " +
                                                     "WHERE [ObjectID]=@ObjectID",
                                                     AppHost.DataQuerier.CreateParameterCollection(
                                                       AppHost.DataQuerier.CreateParameter("@ObjectID", ObjectID ?? "")));
          if (val == null)
            return true;
          return (Convert.ToInt32(val) <= 0);
        }
        // we have to exclude ourselves
        var val2 = AppHost.DataQuerier.ExecuteValue(string.Format("SELECT COUNT(*) " +
                                                                  "FROM [{0}] " +
                                                                  "WHERE [ObjectID]=@ObjectID " +
                                                                  "AND [ID]<>{1}", TableName, ID),
                                                    AppHost.DataQuerier.CreateParameterCollection(
                                                      AppHost.DataQuerier.CreateParameter("@ObjectID", ObjectID ?? "")));
        if (val2 == null)
          return true;
        return (Convert.ToInt32(val2) <= 0);
      }
    }

    /// <summary>
    /// The getter asks the manager on every access instead of caching; the setter maps null to the
    /// ID 0.
    /// </summary>
    public TechnicalDataGroup TechnicalDataGroup
    {
      get { return AppHost.DboManager.GetTechnicalDataGroupByID(TechnicalDataGroupID); }
      set
      {
        if (value == null)
          TechnicalDataGroupID = 0;
        else
          TechnicalDataGroupID = value.ID;
      }
    }


    /// <summary>
    /// Reads the title in the default language of the settings, not in the current user's language.
    /// </summary>
    public string Title
    {
      get { return TitleMl.GetString(AppHost.Settings.DefaultLanguage); }
    }

    public string Formula
    {
      get { return FormulaMl.GetString(AppHost.Settings.DefaultLanguage); }
    }

    /// <summary>
    /// Builds one letter per visible output in the order I, P, V: visible on the internet and in
    /// the VAP but not in print gives "IV", and nothing visible gives an empty string.
    /// </summary>
    public string VisibilityString
    {
      get
      {
        string ret = "";

        if (IsVisibleInternet)
          ret += "I";

        if (IsVisiblePrintedCatalogue)
          ret += "P";

        if (IsVisibleVap)
          ret += "V";

        return ret;
      }
    }

    private static string TableName
    {
      get { return "TechnicalDataDescriptions"; }
    }

    #endregion

    #region IDbo members

    /// <summary>
    /// The base class runs before the null check, so a null row still reaches it. Type is cast
    /// straight from the stored integer, and the language texts come from columns named Title or
    /// Formula followed by each language's suffix.
    /// </summary>
    public override void Load(DataRow row)
    {
      base.Load(row);
      if (row == null)
        return;

      DBHelper.ReadField(out _id, row["ID"]);
      DBHelper.ReadField(out TechnicalDataGroupID, row["TechnicalDataGroupID"]);
      DBHelper.ReadField(out Unit, row["Unit"]);
      DBHelper.ReadField(out IsVisibleInternet, row["IsVisibleInternet"]);
      DBHelper.ReadField(out IsVisiblePrintedCatalogue, row["IsVisiblePrintedCatalogue"]);
      DBHelper.ReadField(out IsVisibleVap, row["IsVisibleVap"]);
      DBHelper.ReadField(out OrderPosition, row["OrderPosition"]);
      DBHelper.ReadField(out ObjectID, row["ObjectID"]);

      int temp;
      DBHelper.ReadField(out temp, row["Type"]);
      Type = (TypeEnum)temp;

      foreach (BLL.Collections.LanguageString ls in FormulaMl)
      {
        string val;
        DBHelper.ReadField(out val, row["Formula" + ls.DbFieldSuffix]);
        ls.Text = val;
      }

      foreach (BLL.Collections.LanguageString ls in TitleMl)
      {
        string val;
        DBHelper.ReadField(out val, row["Title" + ls.DbFieldSuffix]);
        ls.Text = val;
      }
    }

    /// <summary>
    /// The ID column is not written here; Store() leaves it to the updater.
    /// </summary>
    protected override void Store(DataRow row)
    {
      base.Store(row);
      if (row == null)
        return;

      row["TechnicalDataGroupID"] = DBHelper.WriteField(TechnicalDataGroupID);
      row["Unit"] = DBHelper.WriteField(Unit);
      row["IsVisibleInternet"] = DBHelper.WriteField(IsVisibleInternet);
      row["IsVisiblePrintedCatalogue"] = DBHelper.WriteField(IsVisiblePrintedCatalogue);
      row["IsVisibleVap"] = DBHelper.WriteField(IsVisibleVap);
      row["OrderPosition"] = DBHelper.WriteField(OrderPosition);
      row["ObjectID"] = DBHelper.WriteField(ObjectID);
      row["Type"] = DBHelper.WriteField(Type);

      foreach (BLL.Collections.LanguageString ls in FormulaMl)
        row["Formula" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);

      foreach (BLL.Collections.LanguageString ls in TitleMl)
        row["Title" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
    }

    /// <summary>
    /// After the keys are substituted, each member of LanguageTypeEnum has its text run through the
    /// tag evaluator.
    /// </summary>
    BLL.Collections.LanguageStringCollection RecalcCalculated(TechnicalDataValue val)
    {
      var fieldval = RecalcCalculatedString(val);

      // check if we have expressions and if so evaluate them
      foreach (BLL.Collections.LanguageTypeEnum t in Enum.GetValues(typeof(BLL.Collections.LanguageTypeEnum)))
      {
        fieldval[t] = DoExpandAndEvaluateCode(fieldval[t]);
      }

      return fieldval;
    }

    // expands a string of <$=expression$> tags and evaluates each expression
    private static string DoExpandAndEvaluateCode(string mixed)
    {
      // Null, empty or whitespace-only text is returned as it is.
      if (mixed == null || mixed.Trim().Length == 0)
        return mixed;

      var ret = mixed;

      // find all tags
      var expr = new System.Text.RegularExpressions.Regex(@"(\<\$=.+?\$>)");
      // The lazy pattern keeps adjacent tags apart, so "<$=1+2$> and <$=3*4$>" gives two matches
      // rather than one spanning both. The dot does not match line breaks, so a tag split across
      // lines is not found.
      var matches = expr.Matches(ret);

      foreach (System.Text.RegularExpressions.Match match in matches)
      {
        // extract the expression s.t. we are left with the tag: ToString(<expression>)
        var value = match.Value.Substring("<$=".Length,
                                          match.Value.Length - "<$=".Length - "$>".Length);
        // Example: "<$=2*3$>" yields the inner text "2*3", which becomes "(2*3).ToString()" for
        // the evaluator. Its result, for example "6", then replaces every copy of that tag text.
        var arg = "(" + value + ").ToString()";

        // evaluate
        var cmpl = BLL.Helper.ExpressionEvaluator.EvaluateToString(arg);

        // replace the whole
        ret = ret.Replace(match.Value, cmpl);
      }

      return ret;
    }

    BLL.Collections.LanguageStringCollection RecalcCalculatedString(TechnicalDataValue val)
    {
      // Works on a clone so that the description's own FormulaMl keeps its {keys} for later
      // recalculations.
      var calc = FormulaMl.Clone() as BLL.Collections.LanguageStringCollection;
      if (calc != null)
      {
        // find all {keys}
        var expr = new System.Text.RegularExpressions.Regex(@"(\{[^\}]+\})");

        foreach (var l in (BLL.Collections.LanguageTypeEnum[])
                    Enum.GetValues(typeof(BLL.Collections.LanguageTypeEnum)))
        {
          // Languages whose formula is null or blank are skipped.
          if (calc[l] != null)
            if (calc[l].Trim().Length > 0)
            {
              // find all keys
              var matches = expr.Matches(calc[l]);
              foreach (System.Text.RegularExpressions.Match match in matches)
              {
                // lookup the value
                string objectID = match.Value.Trim(new[] { '{', '}' });
                string value = LookupTechnicalDataValue(val, objectID);

                // replace the key with the value
                calc[l] = calc[l].Replace(match.Value, value);
              }
            }
        }
      }

      return calc;
    }

    /// <summary>
    /// Replaces the value's whole collection reference instead of copying the texts into it.
    /// </summary>
    static void PropagateCalculatedField(TechnicalDataValue val, BLL.Collections.LanguageStringCollection fieldval)
    {
      val.ValueMl = fieldval;
    }


    /// <summary>
    /// Returns an empty string when the value has no article or the article has no value with that
    /// object ID; otherwise it returns the German text, because Value reads "de".
    /// </summary>
    static string LookupTechnicalDataValue(TechnicalDataValue val, string objectID)
    {
      if (val.Article == null)
        return "";

      var tdv = val.Article.GetTechnicalDataValueWithObjectID(objectID);
      if (tdv == null)
        return "";

      return tdv.Value;
    }

    #endregion

    #region IComparable Members

    /// <summary>
    /// Casting a different type throws InvalidCastException, and a null argument fails when its
    /// OrderPosition is read.
    /// </summary>
    public int CompareTo(object obj)
    {
      var other = (TechnicalDataDescription)obj;
      return OrderPosition.CompareTo(other.OrderPosition);
    }

    #endregion
  }
}
