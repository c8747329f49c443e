/*
 * Declares paired stream transforms, each taking one stream and returning another stream.
 */
using System.IO;
namespace App
{
    public interface IStreamCodec
    {
        Stream Encode(Stream stream);
        Stream Decode(Stream stream);
    }
}
