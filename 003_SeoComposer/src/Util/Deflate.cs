/*
 * Inflates raw deflate data, with no zlib or gzip header, that begins at a given offset of a byte
 * array, and returns all of the decompressed bytes.
 */
using System.IO;
using System.IO.Compression;

namespace Util
{
    // deflateで圧縮されたデータを解凍してくれます。
    public class Deflate
    {
        /// <summary>
        /// input の index から始まる生のdeflateデータを解凍する。
        /// </summary>
        public static byte[] Decompress(byte[] input, int index)
        {
            // Covers input from index to the end; an index past input.Length gives a negative
            // count and the constructor throws.
            using (MemoryStream source = new MemoryStream(input, index, input.Length - index))
            using (DeflateStream deflate = new DeflateStream(source, CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                deflate.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
