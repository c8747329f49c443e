using System.IO;

namespace App.Collections
{
    /// <summary>
    /// Reads and writes entry lists from and to streams.
    /// </summary>
    public interface IStreamCodec
    {
        /// <summary>
        /// Checks whether the stream can be read by this codec.
        /// </summary>
        bool TryRead(Stream stream);

        /// <summary>
        /// Writes the list to the stream.
        /// </summary>
        void Write(NamedEntryList list, Stream stream);

        /// <summary>
        /// Reads a list from the stream.
        /// </summary>
        NamedEntryList Read(Stream stream);
    }
}
