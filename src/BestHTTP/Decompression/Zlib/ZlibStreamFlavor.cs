/*
 * The explicit values start at 1950, so default(ZlibStreamFlavor), which is zero, matches no named
 * member.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }
}
