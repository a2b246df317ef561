using System;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>D(category, enabled) answers the debug writer for that category (a no-op when disabled).</summary>
	public static class PSLog
	{
		public static Action<string> D(CommonLogCategories category, bool enabled)
		{
			if (!enabled) return (message) => { };
			return (message) => Debug.Log(message);
		}

		public static string Format(CommonLogCategories category, string format, params object[] args)
		{
			return "[" + category + "] " + (args != null && args.Length > 0 ? string.Format(format, args) : format);
		}
	}
}
