/*
 * Loads the text table for the language setting once, on first use, and answers texts by key,
 * applying string.Format when arguments are given; GetMatching returns the texts of all keys a
 * Wildcard matches.
 */
using System.Collections;
using System.Collections.Generic;

namespace TaldaRio
{
	/// <summary>Flat key -> text table from `Locales/&lt;language&gt;.json`; an unknown key answers itself.</summary>
	public class Locales : Singleton<Locales, SingletonNoFeatures>
	{
		private Hashtable strings;

		private Hashtable Strings
		{
			get
			{
				if (strings == null)
				{
					strings = Utils.LoadJsonResource("Locales/" + GameController.GetSetting("language", "en"));
				}
				return strings;
			}
		}

		public string Get(string key, params object[] args)
		{
			string text = Strings[key] as string;
			// A missing or non-string entry returns the key itself, so untranslated keys stay
			// visible.
			if (text == null) return key;
			return args != null && args.Length > 0 ? string.Format(text, args) : text;
		}

		/// <summary>In key order.</summary>
		public List<string> GetMatching(Wildcard wildcard)
		{
			List<string> keys = new List<string>();
			foreach (object key in Strings.Keys)
			{
				if (wildcard.IsMatch(key as string)) keys.Add((string)key);
			}
			// The ordinal sort makes the order independent of culture.
			keys.Sort(System.StringComparer.Ordinal);
			return keys.ConvertAll(k => (string)Strings[k]);
		}
	}
}
