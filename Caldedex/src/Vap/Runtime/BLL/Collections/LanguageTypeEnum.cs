namespace Caldedex.Vap.Runtime.BLL.Collections
{
    #region LanguageTypeEnum
    /// <summary>
    /// language enum. The order represents the order that should be taken, if the desired language is
    /// not available.
    /// </summary>
    public enum LanguageTypeEnum
    {
        /// <summary>
        /// The order gives the fallback sequence when a language is missing. Unknown means no
        /// match, including an unknown default.
        /// </summary>
        Unknown = 0,
        English = 1,
        German = 2,
        French = 3,
        Italian = 4,
        Spanish = 5,
        Portuguese = 6,
        Russian = 7,
        Chinese = 8,
        Polish = 9,
        Korean = 10,
        Turkish = 11,
        Finnish = 12,
    }
    #endregion
}
