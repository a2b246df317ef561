using System;

namespace TaldaRio
{
	/// <summary>
	/// The key under which a Hashable type (or a member without HashableField) is stored in its
	/// parent Hashtable, e.g. [Name("slots_machine")].
	/// </summary>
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
