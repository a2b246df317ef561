using Sfs2X.Entities.Data;
using TaldaRio.Extensions;

namespace TaldaRio
{
    /// <summary>
    /// Interface for all messages sended from the server.
    /// </summary>
	public interface INetMessage
    {
        /// <summary>
        /// Parse the given byte array into the current object instance.
        /// </summary>
        /// 
        /// <param name="bytes">Received byte array.</param>
        void Deserialize(byte[] bytes);

        /// <summary>
        /// Counterpart of Deserialize: returns this object as a byte array.
        /// </summary>
        byte[] Serialize();
    }
}
