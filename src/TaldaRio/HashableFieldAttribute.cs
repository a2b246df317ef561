/*
 * Marks a field for Hashable to fill; Key names the Hashtable entry whose converted value is
 * assigned to the field.
 */
using System;

namespace TaldaRio
{
	public class HashableFieldAttribute : Attribute
	{
		public string Key { get; private set; }

		public HashableFieldAttribute(string key, bool required = false)
		{
			Key = key;
		}
	}
}
