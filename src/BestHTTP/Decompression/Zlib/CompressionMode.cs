/*
 * Names the two directions a zlib stream can work in, compress or decompress.
 */
namespace BestHTTP.Decompression.Zlib
{
    public enum CompressionMode
    {
        Compress,
        Decompress
    }
}
