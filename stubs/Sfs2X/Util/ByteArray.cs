// Stand-in for the SmartFox 2X client's Sfs2X.Util.ByteArray: a growable byte buffer.
using System.Collections.Generic;

namespace Sfs2X.Util
{
    public class ByteArray
    {
        private List<byte> buffer;

        public ByteArray() : this(new byte[0]) { }

        public ByteArray(byte[] buf)
        {
            Bytes = buf;
        }

        public byte[] Bytes
        {
            get { return buffer.ToArray(); }
            set { buffer = new List<byte>(value); }
        }

        public int Length { get { return buffer.Count; } }

        // Writes append to the end, as the real client's do.
        public void WriteByte(byte b)
        {
            buffer.Add(b);
        }
    }
}
