// Stand-in for the SmartFox 2X client's SFSArray: stores typed values in memory (no wire encoding).
using System.Collections.Generic;
using System.Text;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    public class SFSArray : ISFSArray
    {
        private readonly List<object> data = new List<object>();

        public static SFSArray NewInstance()
        {
            return new SFSArray();
        }

        private T Value<T>(int index)
        {
            object val = data[index];
            return val != null ? (T)val : default(T);
        }

        public int Count { get { return data.Count; } }
        public int Size() { return data.Count; }
        public bool Contains(object obj) { return data.Contains(obj); }
        public object GetElementAt(int index) { return data[index]; }
        public bool IsNull(int index) { return data[index] == null; }
        public string GetDump() { return GetDump(true); }

        public object RemoveElementAt(int index)
        {
            object val = data[index];
            data.RemoveAt(index);
            return val;
        }

        public string GetDump(bool format)
        {
            StringBuilder sb = new StringBuilder();
            SFSDump.WriteArray(sb, this, 0, format);
            return sb.ToString();
        }

        public void AddNull() { data.Add(null); }
        public void AddBool(bool val) { data.Add(val); }
        public void AddByte(byte val) { data.Add(val); }
        public void AddShort(short val) { data.Add(val); }
        public void AddInt(int val) { data.Add(val); }
        public void AddLong(long val) { data.Add(val); }
        public void AddFloat(float val) { data.Add(val); }
        public void AddDouble(double val) { data.Add(val); }
        public void AddUtfString(string val) { data.Add(val); }
        public void AddText(string val) { data.Add(val); }
        public void AddBoolArray(bool[] val) { data.Add(val); }
        public void AddByteArray(ByteArray val) { data.Add(val); }
        public void AddIntArray(int[] val) { data.Add(val); }
        public void AddLongArray(long[] val) { data.Add(val); }
        public void AddFloatArray(float[] val) { data.Add(val); }
        public void AddDoubleArray(double[] val) { data.Add(val); }
        public void AddUtfStringArray(string[] val) { data.Add(val); }
        public void AddSFSArray(ISFSArray val) { data.Add(val); }
        public void AddSFSObject(ISFSObject val) { data.Add(val); }

        public bool GetBool(int index) { return Value<bool>(index); }
        public byte GetByte(int index) { return Value<byte>(index); }
        public short GetShort(int index) { return Value<short>(index); }
        public int GetInt(int index) { return Value<int>(index); }
        public long GetLong(int index) { return Value<long>(index); }
        public float GetFloat(int index) { return Value<float>(index); }
        public double GetDouble(int index) { return Value<double>(index); }
        public string GetUtfString(int index) { return Value<string>(index); }
        public string GetText(int index) { return Value<string>(index); }
        public bool[] GetBoolArray(int index) { return Value<bool[]>(index); }
        public ByteArray GetByteArray(int index) { return Value<ByteArray>(index); }
        public int[] GetIntArray(int index) { return Value<int[]>(index); }
        public long[] GetLongArray(int index) { return Value<long[]>(index); }
        public float[] GetFloatArray(int index) { return Value<float[]>(index); }
        public double[] GetDoubleArray(int index) { return Value<double[]>(index); }
        public string[] GetUtfStringArray(int index) { return Value<string[]>(index); }
        public ISFSArray GetSFSArray(int index) { return Value<ISFSArray>(index); }
        public ISFSObject GetSFSObject(int index) { return Value<ISFSObject>(index); }
    }
}
