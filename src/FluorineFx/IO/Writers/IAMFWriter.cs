/*
 * Writes an object through an AMFWriter and exposes an IsPrimitive flag on the writer.
 */
namespace FluorineFx.IO.Writers
{
    internal interface IAMFWriter
    {
        bool IsPrimitive { get; }
        void WriteData(AMFWriter writer, object data);
    }
}
