/*
 * Bit flags for language strings, with one flag for default-language fallback.
 */
namespace Caldedex.Vap.Runtime.BLL.Collections
{
	[System.Flags]
	public enum LanguageStringFlagsEnum
	{
		FallbackToDefaultLanguageIfEmpty = 0x1
	}
}
