/*
 * Typed reads from a loosely typed Hashtable, each falling back to a default when the key is
 * missing or the stored value will not convert.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio.Extensions
{
	public static class HashtableExtensions
	{
		public static T Get<T>(this Hashtable hash, string key, T defaultValue = default(T))
		{
			// Hashtable indexing returns null both for a missing key and for a stored null, so
			// both give the default.
			if (hash[key] == null) return defaultValue;
			// Only the four listed conversion errors fall back; any other exception from ConvertTo
			// propagates.
			try
			{
				return (T)Utils.ConvertTo(hash[key], typeof(T));
			}
			catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException)
			{
				return defaultValue;
			}
		}

		/// <summary>An empty list (or defaultValue when given) if missing.</summary>
		public static List<T> GetList<T>(this Hashtable hash, string key, List<T> defaultValue = null)
		{
			// Only an IList value is converted; a string under the key gives the default, not an
			// error.
			return hash[key] is IList ? hash.Get<List<T>>(key) : defaultValue ?? new List<T>();
		}

		public static T GetEnum<T>(this Hashtable hash, string key, T defaultValue) where T : struct, Enum
		{
			return hash.Get(key, defaultValue);
		}

		public static Hashtable GetHash(this Hashtable hash, string key, Hashtable defaultValue)
		{
			// A value of any other type, or none, gives defaultValue.
			return hash[key] is Hashtable value ? value : defaultValue;
		}

		public static Color GetColor(this Hashtable hash, string key, Color defaultValue)
		{
			return Utils.ParseColor(hash[key], defaultValue);
		}
	}
}
