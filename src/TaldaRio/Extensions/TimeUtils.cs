using System;

namespace TaldaRio.Extensions
{
	public static class TimeUtils
	{
		/// <summary>The wall clock (UTC); a host whose frames do not run in real time sets it to follow them.</summary>
		public static Func<DateTime> Clock = () => DateTime.UtcNow;

		/// <summary>Milliseconds since the Unix epoch (UTC), as the server counts time.</summary>
		public static long CurrentTimeMillis()
		{
			return (long)(Clock() - DateTime.UnixEpoch).TotalMilliseconds;
		}
	}
}
