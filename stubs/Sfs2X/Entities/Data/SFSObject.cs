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
        public void RemoveElement(string key) { data.Remove(key); }
        public string[] GetKeys() { return data.Keys.ToArray(); }
        public int Size() { return data.Count; }
        public string GetDump() { return GetDump(true); }

        public string GetDump(bool format)
        {
            StringBuilder sb = new StringBuilder();
            SFSDump.WriteObject(sb, this, 0, format);
            return sb.ToString();
        }

        public bool GetBool(string key) { return Value<bool>(key); }
        public byte GetByte(string key) { return Value<byte>(key); }
        public short GetShort(string key) { return Value<short>(key); }
        public int GetInt(string key) { return Value<int>(key); }
        public long GetLong(string key) { return Value<long>(key); }
        public float GetFloat(string key) { return Value<float>(key); }
        public double GetDouble(string key) { return Value<double>(key); }
        public string GetUtfString(string key) { return Value<string>(key); }
        public string GetText(string key) { return Value<string>(key); }
        public bool[] GetBoolArray(string key) { return Value<bool[]>(key); }
        public ByteArray GetByteArray(string key) { return Value<ByteArray>(key); }
        public int[] GetIntArray(string key) { return Value<int[]>(key); }
        public long[] GetLongArray(string key) { return Value<long[]>(key); }
        public float[] GetFloatArray(string key) { return Value<float[]>(key); }
        public double[] GetDoubleArray(string key) { return Value<double[]>(key); }
        public string[] GetUtfStringArray(string key) { return Value<string[]>(key); }
        public ISFSArray GetSFSArray(string key) { return Value<ISFSArray>(key); }
        public ISFSObject GetSFSObject(string key) { return Value<ISFSObject>(key); }

        public void PutNull(string key) { data[key] = null; }
        public void PutBool(string key, bool val) { data[key] = val; }
        public void PutByte(string key, byte val) { data[key] = val; }
        public void PutShort(string key, short val) { data[key] = val; }
        public void PutInt(string key, int val) { data[key] = val; }
        public void PutLong(string key, long val) { data[key] = val; }
        public void PutFloat(string key, float val) { data[key] = val; }
        public void PutDouble(string key, double val) { data[key] = val; }
        public void PutUtfString(string key, string val) { data[key] = val; }
        public void PutText(string key, string val) { data[key] = val; }
        public void PutBoolArray(string key, bool[] val) { data[key] = val; }
        public void PutByteArray(string key, ByteArray val) { data[key] = val; }
        public void PutIntArray(string key, int[] val) { data[key] = val; }
        public void PutLongArray(string key, long[] val) { data[key] = val; }
        public void PutFloatArray(string key, float[] val) { data[key] = val; }
        public void PutDoubleArray(string key, double[] val) { data[key] = val; }
        public void PutUtfStringArray(string key, string[] val) { data[key] = val; }
        public void PutSFSArray(string key, ISFSArray val) { data[key] = val; }
        public void PutSFSObject(string key, ISFSObject val) { data[key] = val; }

        internal object RawValue(string key) { return data[key]; }
    }
}
