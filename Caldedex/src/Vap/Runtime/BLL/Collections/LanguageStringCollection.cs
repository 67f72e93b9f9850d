/*
 * Holds at most one text per language, as LanguageString entries in an ArrayList, and reads them
 * for a user language with an optional fallback. SetString updates an existing language's entry in
 * place or appends a new one, and it ignores Unknown. The default constructor pre-creates entries
 * with null text for twelve languages. GetString(string) tries the user language first and then
 * the fallback code. Clone copies each entry, so the copy is independent of the source.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace Caldedex.Vap.Runtime.BLL.Collections
{
	public class LanguageStringCollection : ICollection, ICloneable
	{
	    private ArrayList Strings_ = new ArrayList();

		private readonly LanguageTypeEnum _currentUserLanguage;

		/// <summary>
		/// With the defaults, Count starts at 12 even though every text is null.
		/// </summary>
		public LanguageStringCollection(LanguageTypeEnum currentUserLanguage, bool createDefaultLanguages = true)
		{
			_currentUserLanguage = currentUserLanguage;

			if (createDefaultLanguages)
			{
				// Default-Sprachen anlegen
				LanguageTypeEnum[] defaultSprachen = new[]
				{
					LanguageTypeEnum.German,
					LanguageTypeEnum.English,
					LanguageTypeEnum.French,
					LanguageTypeEnum.Spanish,
					LanguageTypeEnum.Italian,
					LanguageTypeEnum.Portuguese,
					LanguageTypeEnum.Russian,
					LanguageTypeEnum.Chinese,
					LanguageTypeEnum.Polish,
					LanguageTypeEnum.Korean,
                    LanguageTypeEnum.Turkish,
                    LanguageTypeEnum.Finnish,
				};
				foreach (LanguageTypeEnum l in defaultSprachen)
				{
					SetString(l, null);
				}
			}
		}

		/// <summary>
		/// Leaves _currentUserLanguage at the enum's default value, which GetString(string) then
		/// tries first.
		/// </summary>
		public LanguageStringCollection(IEnumerable<LanguageTypeEnum> types)
		{
			foreach (LanguageTypeEnum l in types)
				SetString(l, null);
		}

        public string this[LanguageTypeEnum index]
		{
			get { return GetString(index); }
			set { SetString(index, value); }
		}

        public string GetString(string defaultLanguage)
        {
            // Example: for a German user with an empty German text and defaultLanguage "en", the
            // English text is returned. An unknown fallback code maps to Unknown, which is never
            // stored, so the result is null.
            string result = GetString(_currentUserLanguage);
            if (string.IsNullOrEmpty(result) && !string.IsNullOrEmpty(defaultLanguage))
            {
                result = GetString(LanguageString.HumanShortcutToLanguageTypeEnum(defaultLanguage));
            }

            return result;
        }

        public string GetString(LanguageTypeEnum t)
		{
			// Returns null both when the language has no entry and when its text is null.
			string result = Strings_.Cast<LanguageString>().Where(s => s.Language == t).Select(s => s.Text).FirstOrDefault();

			return result;
		}

		public void SetString(LanguageString s)
		{
			if (s.Language == LanguageTypeEnum.Unknown) return;

			foreach (LanguageString ls in Strings_)
			{
				if (ls.Language == s.Language)
				{
					ls.Text = s.Text;
					return;
				}
			}
			// The passed instance itself is stored, so later changes to its fields show through
			// the collection. An existing entry, by contrast, only receives the text.
			Strings_.Add(s);
		}

		public void SetString(LanguageTypeEnum l, string s)
		{
			if (l == LanguageTypeEnum.Unknown) return;

			LanguageString ls = new LanguageString();
			ls.Language = l;
			ls.Text = s;
			SetString(ls);
		}

		public LanguageString[] Items
		{
			get
			{
				ArrayList result = new ArrayList();
				foreach (LanguageString l in Strings_)
				{
					if (l.Language != LanguageTypeEnum.Unknown)
						result.Add(l);
				}
				return (LanguageString[])result.ToArray(typeof(LanguageString));
			}
		}

		public string[] Codes
		{
			get
			{
				return Items.Select(languageString => languageString.LanguageCode).ToArray();
			}
		}

        public static bool IsKnownLanguage(string lang)
        {
            LanguageTypeEnum[] available = LanguageString.AllAvailableLanguages;
            foreach (LanguageTypeEnum l in available)
            {
                // Compares against the upper-case codes ignoring case, so "de" is known, but "ZH"
                // is not, because Chinese produces only "ZH-CN".
                if (LanguageString.LanguageTypeEnumToHumanShortcut(l).Equals(lang, StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }
            return false;
        }

		#region ICollection members
		public bool IsSynchronized { get { return Strings_.IsSynchronized; } }
		public int Count { get { return Strings_.Count; } }
		public void CopyTo(Array array, int index) { Strings_.CopyTo(array, index); }
		public object SyncRoot { get { return Strings_.SyncRoot; } }
		#endregion

        #region IEnumerable members
        public IEnumerator GetEnumerator()
		{
			return Strings_.GetEnumerator();
		}
		#endregion

		#region ICloneable members
		public object Clone()
		{
			// The default entries created here are discarded by CopyFrom, which replaces the whole
			// list.
			LanguageStringCollection clone = new LanguageStringCollection(_currentUserLanguage, true);
			clone.CopyFrom(this);
			return clone;
		}

		public void CopyFrom(object o)
		{
			LanguageStringCollection cp = o as LanguageStringCollection;
			// The assertion acts only in debug builds; in other builds a non-matching argument
			// fails with NullReferenceException on the next line.
			System.Diagnostics.Debug.Assert(cp != null);

			Strings_ = new ArrayList(cp.Strings_.Count);

			foreach (LanguageString s in cp.Strings_)
			{
				Strings_.Add(s.Clone());
			}
		}
		#endregion
	}

}
