// Stand-in for the SmartFox 2X client's SFSArray: stores typed values in memory (no wire encoding).
using System.Collections.Generic;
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
            return (T)data[index];
        }

        public int Count { get { return data.Count; } }
        public int Size() { return data.Count; }
        public object GetElementAt(int index) { return data[index]; }

        public void AddByte(byte val) { data.Add(val); }
        public void AddInt(int val) { data.Add(val); }
        public void AddUtfString(string val) { data.Add(val); }
        public void AddByteArray(ByteArray val) { data.Add(val); }
        public void AddSFSArray(ISFSArray val) { data.Add(val); }
        public void AddSFSObject(ISFSObject val) { data.Add(val); }

        public int GetInt(int index) { return Value<int>(index); }
        public string GetUtfString(int index) { return Value<string>(index); }
        public ByteArray GetByteArray(int index) { return Value<ByteArray>(index); }
        public ISFSArray GetSFSArray(int index) { return Value<ISFSArray>(index); }
        public ISFSObject GetSFSObject(int index) { return Value<ISFSObject>(index); }
    }
}
