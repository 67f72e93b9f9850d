/*
 * Contract for substituting placeholders in a string, using a callback that returns view values by
 * name.
 */
using System;

namespace Caldedex.Vap.Runtime.DAL.Objects.TechnicalData
{
    public interface ITechnicalDataValuePlaceholderAware
    {
        string ReplacePlaceholders(string value, Func<string, object> getViewValue);
    }
}
