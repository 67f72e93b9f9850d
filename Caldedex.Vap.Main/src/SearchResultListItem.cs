/*
 * Holds one search hit for an article: its name, capacity Qo, a suitability flag and a collection
 * of predefined values, plus a read-only display string that shows Qo in the configured capacity
 * unit.
 */
using System;
using Caldedex.Vap.Calculation.Units;
using Caldedex.Vap.Main;
using Caldedex.Vap.Main.Code.Data;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Zeta.EnterpriseLibrary.Tools;

[Serializable]
public class SearchResultListItem : ListItemBase<SearchResultListItem, Article>
{
    double _qo;
    bool _suitable;

    /// <summary>
    /// Gets or sets the Name of the Article.
    /// </summary>
    /// <value>The Name of the Article.</value>
    public string Name { get; set; }


    public double Qo
    {
        get { return _qo; }
        set { _qo = value; }
    }

    public String DisplayQo
    {
        get
        {
            var qo = UnitConverter.ConvertRefrigerantCapacityForDisplay(Qo);
            var unit = UnitHelper.GetUnitByUnitType(UnitType.RefrigerantCapacity);
            // Watt and BTUh values are shown without decimals and every other unit with two, e.g.
            // 1234.4 W as "1,234 W" in an English culture.
            if(unit == Unit.Watt || unit == Unit.BTUh)
            {
                return string.Format("{0} {1}", qo.ToString("N0"), unit.GetEnumDescription());
            }
            else
            {
                return string.Format("{0} {1}", qo.ToString("N2"), unit.GetEnumDescription());
            }
        }
    }

    public bool Suitable
    {
        get { return _suitable; }
        set { _suitable = value; }
    }

    public PredefinedValueCollection Values { get; set; }


    /// <summary>
    /// DisplayQo has no setter, so this override names it explicitly for change notification.
    /// </summary>
    protected override void invokePropertyChanged() {
        invokePropertyChanged("DisplayQo");
    }
}
