using System;

namespace TaldaRio.Extensions
{
	public static class TimeUtils
	{
		/// <summary>Milliseconds since the Unix epoch (UTC), as the server counts time.</summary>
		public static long CurrentTimeMillis()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}
	}
}
