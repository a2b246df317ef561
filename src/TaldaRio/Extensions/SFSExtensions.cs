using Sfs2X.Entities.Data;

namespace TaldaRio.Extensions
{
	/// <summary>Reads that answer a default when the key is missing or null.</summary>
	public static class SFSExtensions
	{
		public static int GetInt(this ISFSObject obj, string key, int defaultValue)
		{
			return obj.IsNull(key) ? defaultValue : obj.GetInt(key);
		}

		public static long GetLong(this ISFSObject obj, string key, long defaultValue)
		{
			return obj.IsNull(key) ? defaultValue : obj.GetLong(key);
		}

		public static ISFSArray GetArray(this ISFSObject obj, string key, ISFSArray defaultValue)
		{
			return obj.IsNull(key) ? defaultValue : obj.GetSFSArray(key);
		}
	}
}
