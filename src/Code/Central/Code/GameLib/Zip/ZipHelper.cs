/*
 * Compresses or decompresses a whole byte array in memory in the GZip format and hands the result
 * back through an out parameter.
 */
using System.IO;
using System.IO.Compression;

namespace GameLib.Zip
{
    /// <summary>
    /// GZip over System.IO.Compression.
    /// </summary>
    public static class ZipHelper
    {
        public static void Compress(byte[] data, out byte[] result)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
                {
                    zip.Write(data, 0, data.Length);
                }
                // Read only after the GZipStream is disposed, because disposing writes the last
                // compressed block and the GZip footer to output, so an earlier ToArray would give
                // cut-off data; MemoryStream.ToArray still works after that disposal has closed
                // it.
                result = output.ToArray();
            }
        }

        public static void Decompress(byte[] data, out byte[] result)
        {
            using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                zip.CopyTo(output);
                result = output.ToArray();
            }
        }
    }
}
