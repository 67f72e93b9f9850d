namespace Caldedex.Vap.Main.Controls.Content.Article
{
    /// <summary>
    /// The tabs of the article page's detail tab control, in their order in ArticleControl.xaml.
    /// </summary>
    public enum TabControlDetailsIndex
    {
        TechnicalData = 0,
        OperatingLimits = 1,
        PerformanceData = 2,
        ScopeOfSupplyAndAccessories = 3,
        DimensionsAndConnections = 4,
        ProductPhoto = 5,
        TenderText = 6
    }
}
