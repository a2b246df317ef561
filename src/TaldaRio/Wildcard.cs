using System.Text.RegularExpressions;

namespace TaldaRio
{
	/// <summary>* matches any run of characters and ? one character.</summary>
	public class Wildcard
	{
		private readonly Regex regex;

		public Wildcard(string pattern)
		{
			regex = new Regex("^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$");
		}

		public bool IsMatch(string text)
		{
			return text != null && regex.IsMatch(text);
		}
	}
}
