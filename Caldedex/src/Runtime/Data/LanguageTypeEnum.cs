/*
 * Integer language codes; Unknown is zero and so the enum's default value.
 */
namespace Caldedex.Runtime.Data {

    public enum LanguageTypeEnum : int {
        Unknown = 0, English = 1, German = 2, French = 3, Italian = 4, Spanish = 5, Portuguese = 6, Russian = 7,
        Chinese = 8, Polish = 9, Korean = 10, Turkish = 11, Finnish = 12
    }
}
