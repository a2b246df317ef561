using System;
using System.Collections;
using System.Reflection;

namespace TaldaRio
{
	/// <summary>
	/// Filled from a Hashtable: each field with [HashableField("key")] takes that key's value converted to its
	/// type; missing keys keep the default.
	/// </summary>
	public abstract class Hashable
	{
		public static T CreateOrNull<T>(Hashtable hash) where T : Hashable
		{
			return (T)CreateOrNull(typeof(T), hash);
		}

		public static Hashable CreateOrNull(Type type, Hashtable hash)
		{
			Hashable result = (Hashable)Activator.CreateInstance(type, true);
			result.Load(hash);
			return result;
		}

		void Load(Hashtable hash)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (FieldInfo field in GetType().GetFields(flags))
			{
				HashableFieldAttribute attr = field.GetCustomAttribute<HashableFieldAttribute>();
				if (attr == null || !hash.ContainsKey(attr.Key)) continue;
				object value = Utils.ConvertTo(hash[attr.Key], field.FieldType);
				field.SetValue(this, value);
			}
		}
	}
}
