/*
 * D returns a writer that sends each message to Debug.Log; Format turns ("Net", "x") into "[Net]
 * x".
 */
using System;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>D answers the debug writer.</summary>
	public static class PSLog
	{
		public static Action<string> D(CommonLogCategories category, bool enabled)
		{
			return (message) => Debug.Log(message);
		}

		public static string Format(CommonLogCategories category, string format)
		{
			return "[" + category + "] " + format;
		}
	}
}
