// Stand-in for the SmartFox 2X client's SFSObject: stores typed values in memory (no wire encoding).
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    public class SFSObject : ISFSObject
    {
        private readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public static SFSObject NewInstance()
        {
            return new SFSObject();
        }

        // Like the real client: a missing key reads as the type's default (0, false, null).
        private T Value<T>(string key)
        {
            object val;
            return data.TryGetValue(key, out val) && val != null ? (T)val : default(T);
        }

        public bool IsNull(string key) { return !data.ContainsKey(key) || data[key] == null; }
        public bool ContainsKey(string key) { return data.ContainsKey(key); }
        public string[] GetKeys() { return data.Keys.ToArray(); }

        // Always the formatted dump: the game asks for no other.
        public string GetDump(bool format)
        {
            // The format argument is ignored; the real client returns an unformatted dump when it
            // is false.
            StringBuilder sb = new StringBuilder();
            SFSDump.WriteObject(sb, this, 0);
            return sb.ToString();
        }

        public bool GetBool(string key) { return Value<bool>(key); }
        public byte GetByte(string key) { return Value<byte>(key); }
        public int GetInt(string key) { return Value<int>(key); }
        public long GetLong(string key) { return Value<long>(key); }
        public string GetUtfString(string key) { return Value<string>(key); }
        public ByteArray GetByteArray(string key) { return Value<ByteArray>(key); }
        public int[] GetIntArray(string key) { return Value<int[]>(key); }
        public ISFSArray GetSFSArray(string key) { return Value<ISFSArray>(key); }
        public ISFSObject GetSFSObject(string key) { return Value<ISFSObject>(key); }

        public void PutNull(string key) { data[key] = null; }
        public void PutBool(string key, bool val) { data[key] = val; }
        public void PutByte(string key, byte val) { data[key] = val; }
        public void PutInt(string key, int val) { data[key] = val; }
        public void PutLong(string key, long val) { data[key] = val; }
        public void PutUtfString(string key, string val) { data[key] = val; }
        public void PutByteArray(string key, ByteArray val) { data[key] = val; }
        public void PutIntArray(string key, int[] val) { data[key] = val; }
        public void PutSFSArray(string key, ISFSArray val) { data[key] = val; }
        public void PutSFSObject(string key, ISFSObject val) { data[key] = val; }

        internal object RawValue(string key) { return data[key]; }
    }
}
