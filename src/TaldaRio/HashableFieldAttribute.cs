using System;

namespace TaldaRio
{
	/// <summary>A required key that is missing makes Hashable.CreateOrNull answer null.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class HashableFieldAttribute : Attribute
	{
		public string Key { get; private set; }
		public bool Required { get; private set; }

		public HashableFieldAttribute(string key, bool required = false)
		{
			Key = key;
			Required = required;
		}
	}
}
