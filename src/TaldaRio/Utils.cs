/*
 * Static helpers for colors, sprites, JSON and reflection. LoadJsonResource reads a Resources text
 * asset through ParseJson, and FromJson turns it into loosely typed Hashtables, ArrayLists,
 * strings, bools and ints. ConvertTo maps such values onto target types, recursing for generic
 * lists and handing Hashtables to Hashable.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

namespace TaldaRio
{
	public static class Utils
	{
		/// <summary>
		/// Color is a struct, so only the returned copy changes.
		/// </summary>
		public static Color ColorWithAlpha(this Color color, float alpha)
		{
			color.a = alpha;
			return color;
		}

		/// <summary>Here so files importing only TaldaRio reach it.</summary>
		public static void SetActive(this tk2dBaseSprite sprite, bool active)
		{
			sprite.gameObject.SetActive(active);
		}

		/// <summary>Objects become Hashtable, arrays ArrayList, numbers int.</summary>
		public static object ParseJson(string json)
		{
			// The document is disposed on return, which is why FromJson copies everything into
			// plain objects first.
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
			{
				return FromJson(doc.RootElement);
			}
		}

		static object FromJson(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Hashtable hash = new Hashtable();
					foreach (JsonProperty p in e.EnumerateObject()) hash[p.Name] = FromJson(p.Value);
					return hash;
				case JsonValueKind.Array:
					ArrayList list = new ArrayList();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(FromJson(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				// GetInt32 throws for numbers with a fraction or outside the int range, such as
				// 1.5 or 3000000000.
				case JsonValueKind.Number: return e.GetInt32();
				default: return null;
			}
		}

		public static Hashtable LoadJsonResource(string path)
		{
			// A root that is not an object gives null; a missing resource makes Load return null,
			// and reading .text then throws.
			return ParseJson(Resources.Load<TextAsset>(path).text) as Hashtable;
		}

		public static object ConvertTo(object value, Type type)
		{
			if (type.IsInstanceOfType(value)) return value;
			if (type.IsEnum)
			{
				// Names match ignoring case; a value that is not a string throws on the cast.
				return Enum.Parse(type, (string)value, true);
			}
			if (typeof(Hashable).IsAssignableFrom(type)) return Hashable.CreateOrNull(type, value as Hashtable);
			if (value is IEnumerable items && !(value is string))
			{
				// Only generic lists are built, each item converted to the first type argument:
				// [1, 2] to List<string> gives "1" and "2".
				if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
				{
					IList list = (IList)Activator.CreateInstance(type);
					Type itemType = type.GetGenericArguments()[0];
					foreach (object item in items) list.Add(ConvertTo(item, itemType));
					return list;
				}
			}
			// The invariant culture makes "1.5" parse as 1.5 whatever the device locale.
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>From "#RRGGBB".</summary>
		public static Color ParseColor(object value, Color defaultValue)
		{
			if (value is string s && s.StartsWith("#") && s.Length == 7
				&& uint.TryParse(s.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint hex))
			{
				// Shifting in 0xFF as alpha gives RRGGBBAA: "#FF8000" becomes 0xFF8000FF, so r=1,
				// g≈0.502, b=0, a=1.
				hex = (hex << 8) | 0xFF;
				return new Color((hex >> 24 & 0xFF) / 255f, (hex >> 16 & 0xFF) / 255f, (hex >> 8 & 0xFF) / 255f, (hex & 0xFF) / 255f);
			}
			return defaultValue;
		}

		/// <summary>By simple or full name in every loaded assembly.</summary>
		public static Type FindType(string name)
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				// The exception's Types array holds the types that did load and nulls for the
				// rest, hence the null check below.
				try { types = assembly.GetTypes(); }
				catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					// The first match wins, so a simple name shared by two types gives whichever
					// assembly is listed first.
					if (t != null && (t.Name == name || t.FullName == name)) return t;
				}
			}
			return null;
		}
	}
}
