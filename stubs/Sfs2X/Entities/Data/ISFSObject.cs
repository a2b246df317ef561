// Stand-in for the SmartFox 2X client's ISFSObject: a string-keyed map of typed values.
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Declares only a subset of the real ISFSObject's getters and putters.
    /// </summary>
    public interface ISFSObject
    {
        bool IsNull(string key);
        bool ContainsKey(string key);
        string[] GetKeys();
        string GetDump(bool format);

        bool GetBool(string key);
        byte GetByte(string key);
        int GetInt(string key);
        long GetLong(string key);
        string GetUtfString(string key);
        ByteArray GetByteArray(string key);
        int[] GetIntArray(string key);
        ISFSArray GetSFSArray(string key);
        ISFSObject GetSFSObject(string key);

        void PutBool(string key, bool val);
        void PutSFSArray(string key, ISFSArray val);
    }
}
