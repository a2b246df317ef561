using System;
using System.Collections;
using System.Reflection;

namespace TaldaRio
{
	/// <summary>
	/// Filled from a Hashtable: each member with [HashableField("key")] or [Name("key")] (also on a Hashable
	/// member's type) takes that key's value converted to its type; missing keys keep the default.
	/// </summary>
	[Serializable]
	public abstract class Hashable
	{
		public static T CreateOrNull<T>(Hashtable hash) where T : Hashable
		{
			return (T)CreateOrNull(typeof(T), hash);
		}

		public static Hashable CreateOrNull(Type type, Hashtable hash)
		{
			if (hash == null) return null;
			Hashable result = (Hashable)Activator.CreateInstance(type, true);
			return result.Load(hash) ? result : null;
		}

		/// <summary>False when a required key is missing.</summary>
		bool Load(Hashtable hash)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (MemberInfo member in GetType().GetMembers(flags))
			{
				FieldInfo field = member as FieldInfo;
				PropertyInfo property = member as PropertyInfo;
				if (field == null && (property == null || !property.CanWrite)) continue;
				Type memberType = field != null ? field.FieldType : property.PropertyType;

				HashableFieldAttribute attr = member.GetCustomAttribute<HashableFieldAttribute>();
				string key = attr != null ? attr.Key : KeyOf(member, memberType);
				if (key == null) continue;

				if (!hash.ContainsKey(key))
				{
					if (attr != null && attr.Required) return false;
					continue;
				}
				object value = Utils.ConvertTo(hash[key], memberType);
				if (field != null) field.SetValue(this, value);
				else property.SetValue(this, value);
			}
			return true;
		}

		static string KeyOf(MemberInfo member, Type memberType)
		{
			NameAttribute name = member.GetCustomAttribute<NameAttribute>();
			if (name == null && typeof(Hashable).IsAssignableFrom(memberType)) name = memberType.GetCustomAttribute<NameAttribute>();
			return name != null ? name.Name : null;
		}
	}
}
