using System;
using System.Globalization;

namespace TaldaRio.Extensions
{
	public static class StringExtensions
	{
		/// <summary>Each word capitalised ("wild west" -> "Wild West").</summary>
		public static string ToTitleCase(this string text)
		{
			return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text);
		}

		public static bool EqualsIgnoreCase(this string text, string other)
		{
			return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>The number with group separators and the given decimals ("1,234", "1.5").</summary>
		public static string ToStringLocale<T>(this T number, int decimals = 0) where T : IFormattable
		{
			return number.ToString("N" + decimals, CultureInfo.InvariantCulture);
		}
	}
}
