/*
 * Enumerations for default operating-condition norms, which carry Description text, and for
 * frequency changer kinds.
 */
using System.ComponentModel;

namespace Caldedex.Vap.Runtime.DAL.Objects.Vap
{
    public enum VapDefaultOperatingConditionNorm
    {
        /// <summary>
        /// With None set to -1, EN gets the value 0 and ANSI gets 1.
        /// </summary>
        None = -1,
        [Description("EN12900")]
        EN,
        [Description("ANSI 540")]
        ANSI,
    }

    public enum FrequencyChanger
    {
        None = 0,
        EFC = 1,
        Foreign = 2
    }
}
