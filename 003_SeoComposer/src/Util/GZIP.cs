/*
 * Skips the gzip header of a byte buffer and passes the start offset of the compressed data to
 * Deflate.Decompress.
 */
using System.Net.Sockets;
using System.Windows;

namespace Util
{
    // webサーバ上で取得したgzipされたデータを解凍してくれます。
    public class GZIP
    {
        public static byte[] Decompress(byte[] input)
        {
            int deflateIndex = GetIndexOfDeflate(input);
            return Deflate.Decompress(input, deflateIndex);
        }

        private static int GetIndexOfDeflate(byte[] input)
        {
            // Byte 3 holds the flag bits, and the fixed part of the header is 10 bytes.
            byte flags = input[3];
            int startOffset = 10;

            if ((flags & 0x04) != 0) // FEXTRA
            {
                // Just read and discard
                int length = input[startOffset] + input[startOffset + 1] * 256;
                startOffset += 2 + length;
            }

            if ((flags & 0x08) != 0) // FNAME
            {
                // Reads a zero-terminated name, and the post-increment also steps past the
                // terminator. For example, flags 0x08 with the name a.txt gives offset 10 + 6 =
                // 16.
                while (input[startOffset++] != 0)
                    ;
            }

            if ((flags & 0x10) != 0) // FCOMMENT
            {
                while (input[startOffset++] != 0)
                    ;
            }

            if ((flags & 0x02) != 0) // FHCRC
            {
                startOffset += 2;
            }
            return startOffset;
        }
    }
}
