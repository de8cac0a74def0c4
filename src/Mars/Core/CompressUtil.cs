/*
 * Wraps the SharpZipLib deflate streams to compress or decompress a slice of a byte array,
 * returning a new array.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace Mars.Core
{
    /// <summary>
    /// 消息体压缩(zlib, SharpZipLib)
    /// </summary>
    public static class CompressUtil
    {
        public static byte[] SharpZipCompress(byte[] data, int offset, int count)
        {
            var ms = new MemoryStream();
            // The deflater must be disposed before ToArray, since disposing writes its final block
            // and trailer. ToArray on a MemoryStream still works after the stream is closed.
            using (var zs = new DeflaterOutputStream(ms))
            {
                zs.Write(data, offset, count);
            }
            return ms.ToArray();
        }

        public static byte[] SharpZipDecompress(byte[] data, int offset, int count)
        {
            // The input MemoryStream covers only data[offset..offset+count], so bytes outside the
            // slice are never read.
            using (var zs = new InflaterInputStream(new MemoryStream(data, offset, count)))
            using (var ms = new MemoryStream())
            {
                zs.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
