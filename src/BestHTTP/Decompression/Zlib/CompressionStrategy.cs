/*
 * Three deflate strategies; Default is declared first, so it is value zero and the default.
 */
namespace BestHTTP.Decompression.Zlib
{
    public enum CompressionStrategy
    {
        Default,
        Filtered,
        HuffmanOnly,
    }
}
