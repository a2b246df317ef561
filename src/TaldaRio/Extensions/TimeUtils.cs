using System;

namespace TaldaRio.Extensions
{
	public static class TimeUtils
	{
		/// <summary>A host whose frames do not run in real time sets it to follow them.</summary>
		public static Func<DateTime> Clock = () => DateTime.UtcNow;

		public static long CurrentTimeMillis()
		{
			return (long)(Clock() - DateTime.UnixEpoch).TotalMilliseconds;
		}
	}
}
