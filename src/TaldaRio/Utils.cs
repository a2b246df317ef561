using System;
using System.Collections;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

namespace TaldaRio
{
	public static class Utils
	{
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

		/// <summary>Objects become Hashtable, arrays ArrayList, numbers int/long/double.</summary>
		public static object ParseJson(string json)
		{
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
				case JsonValueKind.Number:
					if (e.TryGetInt32(out int i)) return i;
					if (e.TryGetInt64(out long l)) return l;
					return e.GetDouble();
				default: return null;
			}
		}

		/// <summary>Null when missing.</summary>
		public static Hashtable LoadJsonResource(string path)
		{
			TextAsset asset = Resources.Load<TextAsset>(path);
			return asset != null ? ParseJson(asset.text) as Hashtable : null;
		}

		public static object ConvertTo(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (type.IsEnum)
			{
				return value is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			if (type == typeof(Color)) return ParseColor(value, Color.white);
			if (typeof(Hashable).IsAssignableFrom(type)) return Hashable.CreateOrNull(type, value as Hashtable);
			if (value is IEnumerable items && !(value is string))
			{
				if (type.IsArray)
				{
					ArrayList converted = new ArrayList();
					foreach (object item in items) converted.Add(ConvertTo(item, type.GetElementType()));
					return converted.ToArray(type.GetElementType());
				}
				if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
				{
					IList list = (IList)Activator.CreateInstance(type);
					Type itemType = type.GetGenericArguments()[0];
					foreach (object item in items) list.Add(ConvertTo(item, itemType));
					return list;
				}
			}
			if (type == typeof(bool) && value is string b) return b.Equals("true", StringComparison.OrdinalIgnoreCase) || b == "1";
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>From "#RRGGBB[AA]" or 3-4 components (0-1, or 0-255 when any is above 1).</summary>
		public static Color ParseColor(object value, Color defaultValue)
		{
			if (value is Color c) return c;
			if (value is string s && s.StartsWith("#") && (s.Length == 7 || s.Length == 9)
				&& uint.TryParse(s.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint hex))
			{
				if (s.Length == 7) hex = (hex << 8) | 0xFF;
				return new Color((hex >> 24 & 0xFF) / 255f, (hex >> 16 & 0xFF) / 255f, (hex >> 8 & 0xFF) / 255f, (hex & 0xFF) / 255f);
			}
			if (value is IList list && list.Count >= 3)
			{
				float[] v = new float[4];
				v[3] = 1;
				bool bytes = false;
				for (int i = 0; i < list.Count && i < 4; i++)
				{
					v[i] = Convert.ToSingle(list[i], CultureInfo.InvariantCulture);
					bytes |= v[i] > 1;
				}
				if (bytes) { v[0] /= 255; v[1] /= 255; v[2] /= 255; if (list.Count > 3) v[3] /= 255; }
				return new Color(v[0], v[1], v[2], v[3]);
			}
			return defaultValue;
		}

		/// <summary>By simple or full name in every loaded assembly.</summary>
		public static Type FindType(string name)
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = assembly.GetTypes(); }
				catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t != null && (t.Name == name || t.FullName == name)) return t;
				}
			}
			return null;
		}
	}
}
