using System;
using Zeta.EnterpriseLibrary.Tools;

namespace Caldedex.Vap.Runtime.BLL.Extensions
{
    public static class EnumExtension
    {
        /// <summary>
        /// Gets the description of an enum value that contains a DescriptionAttribute.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static string GetDescription(this Enum value)
        {
            // This calls the library overload without the extra false argument that
            // StringHelper.GetEnumDescription passes.
            return Zeta.EnterpriseLibrary.Tools.StringHelper.GetEnumDescription(value);
        }
    }
}
