using Caldedex.Vap.Runtime.BLL.Collections;
using Caldedex.Vap.Runtime.BLL.Enums;
using Caldedex.Vap.Runtime.BLL.Exceptions;

namespace Caldedex.Vap.Runtime.DAL.Objects.StringResources
{
    public interface IStringResources
    {
        string this[string name]
        {
            get;
        }

        string DefaultLanguage
        {
            get;
        }

        /// <summary>
        /// Gets a string by its key and the current area.
        /// </summary>
        /// <param name="name">The key of the string to be returned.</param>
        /// <param name="returnErrorMessageIfNotFound">Whether a string informing the caller that the string couldn't be found should be returned if the string could not be found or an empty string should be returned.</param>
        /// <param name="toTranslate">Whether the returned string still needs to be translated.</param>
        /// <param name="fallback">This fallback text is returned if the key is not concrete enough for localization.</param>
        /// <returns>The string specified by <paramref name="name"/> and the current area context.</returns>
        string GetString(string name, bool returnErrorMessageIfNotFound, out bool toTranslate, string fallback = null);
        /// <summary>
        /// Resolves a string from a resource id instead of a free-form key; toTranslate reports
        /// whether the result still needs translation.
        /// </summary>
        string GetString(StringResourceId id, out bool toTranslate);
        /// <summary>
        /// Returns every language variant stored under the key as one collection, not a single
        /// resolved string.
        /// </summary>
        LanguageStringCollection GetString(string name);
        /// <summary>
        /// Picks the string for the key according to the selected article usage.
        /// </summary>
        string GetConditionalString(ArticleUsage selectedUsage, string key);
    }
}
