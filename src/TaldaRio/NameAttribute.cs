using System;

namespace TaldaRio
{
	/// <summary>The key of a Hashable type (or of a member without HashableField) in its parent Hashtable.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
	public class NameAttribute : Attribute
	{
		public string Name { get; private set; }

		public NameAttribute(string name)
		{
			Name = name;
		}
	}
}
