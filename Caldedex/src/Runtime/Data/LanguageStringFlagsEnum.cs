/*
 * Bit-flag options for language strings, with one flag valued 1.
 */
namespace Caldedex.Runtime.Data {

    [System.Flags]
    public enum LanguageStringFlagsEnum : int
    {
        FallbackToDefaultLanguageIfEmpty = 1
    }
}
