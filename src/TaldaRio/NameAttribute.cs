/*
 * An attribute carrying one name string, set by its constructor.
 */
using System;

namespace TaldaRio
{
	public class NameAttribute : Attribute
	{
		public string Name { get; private set; }

		public NameAttribute(string name)
		{
			Name = name;
		}
	}
}
