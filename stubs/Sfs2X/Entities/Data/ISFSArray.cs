// Stand-in for the SmartFox 2X client's ISFSArray: an ordered list of typed values.
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    public interface ISFSArray
    {
        int Count { get; }
        int Size();
        object GetElementAt(int index);

        void AddByte(byte val);
        void AddInt(int val);
        void AddSFSArray(ISFSArray val);

        int GetInt(int index);
        string GetUtfString(int index);
        ByteArray GetByteArray(int index);
        ISFSArray GetSFSArray(int index);
        ISFSObject GetSFSObject(int index);
    }
}
