namespace Caldedex.Vap.Calculation
{
    /// <summary>
    /// Enum LimitsState.
    /// </summary>
    public enum LimitsState
    {
        /// <summary>
        /// The inside
        /// </summary>
        Inside,
        /// <summary>
        /// The outside
        /// </summary>
        Outside,
        /// <summary>
        /// The unknown
        /// </summary>
        Unknown
    }
}
