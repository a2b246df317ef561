/*
 * Culture-independent string helpers for title case, case-insensitive equality and number
 * formatting.
 */
using System;
using System.Globalization;

namespace TaldaRio.Extensions
{
	public static class StringExtensions
	{
		public static string ToTitleCase(this string text)
		{
			return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text);
		}

		public static bool EqualsIgnoreCase(this string text, string other)
		{
			return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
		}

		public static string ToStringLocale<T>(this T number, int decimals = 0) where T : IFormattable
		{
			// Invariant N format groups thousands with commas: 1234567 gives "1,234,567", and 3.5
			// with 2 decimals gives "3.50".
			return number.ToString("N" + decimals, CultureInfo.InvariantCulture);
		}
	}
}
