/*
 * Pairs a language with a text and converts between the language enum and two code forms:
 * upper-case codes such as "DE" and lower-case database codes such as "de". In the upper-case
 * form, Chinese accepts several regional codes but always writes back "ZH-CN". The lower-case form
 * has no code for English, so English database fields carry no suffix. Its private reverse mapping
 * falls back to English for any unmatched input.
 */
#region Using Directives

using System;
using System.Collections;

#endregion

namespace Caldedex.Vap.Runtime.BLL.Collections
{
	public class LanguageString : ICloneable
	{        
		/// <summary>
		/// Unknown stands for "no language"; LanguageStringCollection.SetString refuses to store
		/// it.
		/// </summary>
		public LanguageTypeEnum Language;
        public string Text;

        /// <summary>
        /// Builds a new array on every call from all enum values except Unknown, in the enum's
        /// declaration order.
        /// </summary>
        public static LanguageTypeEnum[] AllAvailableLanguages
        {
            get
            {
                LanguageTypeEnum[] avals = (LanguageTypeEnum[])Enum.GetValues(typeof(LanguageTypeEnum));
                ArrayList coll = new ArrayList(avals.Length - 1);
                foreach (LanguageTypeEnum l in avals)
                {
                    if (l != LanguageTypeEnum.Unknown)
                    {
                        coll.Add(l);
                    }
                }

                return (LanguageTypeEnum[])coll.ToArray(typeof(LanguageTypeEnum));
            }
        }

        public string LanguageCode
        {
            get
            {
                // Example: German gives "DE", Chinese gives "ZH-CN", and Unknown gives an empty
                // string.
                return LanguageTypeEnumToHumanShortcut(Language);
            }
        }

        /// <summary>
        /// Liefert das Kürzel für die Datenbankfelder (z.B. _de)
        /// </summary>
        public string DbFieldSuffix
        {
            get
            {
                // Example: German yields "_de". English and Unknown have no lower-case code, so
                // the suffix is an empty string rather than a lone underscore.
                string shortcut = LanguageTypeEnumToShortcut(Language);
                if (String.IsNullOrEmpty(shortcut))
                {
                    return shortcut;
                }
                return @"_" + shortcut;
            }
        }

        public static string LanguageTypeEnumToHumanShortcut(LanguageTypeEnum l)
        {
            switch (l)
            {
                case LanguageTypeEnum.German:
                    return "DE";
                case LanguageTypeEnum.French:
                    return "FR";
                case LanguageTypeEnum.English:
                    return "EN";
                case LanguageTypeEnum.Italian:
                    return "IT";
                case LanguageTypeEnum.Spanish:
                    return "ES";
                case LanguageTypeEnum.Portuguese:
                    return "PT";
                case LanguageTypeEnum.Russian:
                    return "RU";
                case LanguageTypeEnum.Chinese:
                    return "ZH-CN";
                case LanguageTypeEnum.Polish:
                    return "PL";
                case LanguageTypeEnum.Korean:
                    return "KO";
                case LanguageTypeEnum.Turkish:
                    return "TR";
                case LanguageTypeEnum.Finnish:
                    return "FI";
            }
            // Reached for Unknown and for any enum value not listed above.
            return string.Empty;
        }
        public static LanguageTypeEnum HumanShortcutToLanguageTypeEnum(string l)
        {
            // Upper-casing makes the match case-insensitive, so "de" and "De" both give German; a
            // null argument throws NullReferenceException here.
            switch (l.ToUpperInvariant())
            {
                case "DE":
                    return LanguageTypeEnum.German;
                case "FR":
                    return LanguageTypeEnum.French;
                case "EN":
                    return LanguageTypeEnum.English;
                case "IT":
                    return LanguageTypeEnum.Italian;
                case "ES":
                    return LanguageTypeEnum.Spanish;
                case "PT":
                    return LanguageTypeEnum.Portuguese;
                case "RU":
                    return LanguageTypeEnum.Russian;
                case "PL":
                    return LanguageTypeEnum.Polish;
                // Every regional Chinese code maps to Chinese, so "zh-tw" comes back as "ZH-CN"
                // through LanguageTypeEnumToHumanShortcut.
                case "ZH":
                case "ZH-TW":
                case "ZH-CN":
                case "ZH-HK":
                case "ZH-SG":
                    return LanguageTypeEnum.Chinese;
                case "KO":
                    return LanguageTypeEnum.Korean;
                case "TR":
                    return LanguageTypeEnum.Turkish;
                case "FI":
                    return LanguageTypeEnum.Finnish;
                default:
                    // Unlike the lower-case mapping, an unmatched code gives Unknown rather than
                    // English.
                    return LanguageTypeEnum.Unknown;
            }
        }

	    private static string LanguageTypeEnumToShortcut(LanguageTypeEnum l)
	    {
	        // Called only by DbFieldSuffix; English has no case here and falls through to an empty
	        // string.
	        switch (l)
	        {
	            case LanguageTypeEnum.German:
	                return "de";
	            case LanguageTypeEnum.French:
	                return "fr";
	            case LanguageTypeEnum.Italian:
	                return "it";
	            case LanguageTypeEnum.Spanish:
	                return "es";
	            case LanguageTypeEnum.Portuguese:
	                return "pt";
	            case LanguageTypeEnum.Russian:
	                return "ru";
	            case LanguageTypeEnum.Polish:
	                return "pl";
	            case LanguageTypeEnum.Chinese:
	                return "cn";
	            case LanguageTypeEnum.Korean:
	                return "ko";
	            case LanguageTypeEnum.Turkish:
	                return "tr";
	            case LanguageTypeEnum.Finnish:
	                return "fi";
	        }
	        return string.Empty;
	    }
        private static LanguageTypeEnum LanguageShortcutToTypeEnum(string l)
        {
            // Case-sensitive, unlike HumanShortcutToLanguageTypeEnum: "DE" matches nothing and
            // yields English, and "en" also reaches the default.
            switch (l)
            {
                case "de":
                    return LanguageTypeEnum.German;
                case "fr":
                    return LanguageTypeEnum.French;
                case "it":
                    return LanguageTypeEnum.Italian;
                case "es":
                    return LanguageTypeEnum.Spanish;
                case "pt":
                    return LanguageTypeEnum.Portuguese;
                case "ru":
                    return LanguageTypeEnum.Russian;
                case "pl":
                    return LanguageTypeEnum.Polish;
                case "zh":
                case "zh-tw":
                case "zh-cn":
                case "zh-hk":
                case "zh-sg":
                    return LanguageTypeEnum.Chinese;
                case "ko":
                    return LanguageTypeEnum.Korean;
                case "tr":
                    return LanguageTypeEnum.Turkish;
                case "fi":
                    return LanguageTypeEnum.Finnish;
                case "":
                default:
                    return LanguageTypeEnum.English;                    
            }
        }

        public override string ToString()
        {
            return Text;
        }

        #region ICloneable members

        /// <summary>
        /// Führt eine flache Kopie aller Felder des Objektes aus.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The fields are an enum and an immutable string, so the shallow copy shares no
            // mutable state with its source.
            return MemberwiseClone();
        }
        #endregion
    }
}
