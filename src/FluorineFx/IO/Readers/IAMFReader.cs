/*
 * Internal reader contract: given an AMFReader, it returns one object read through it.
 */
namespace FluorineFx.IO.Readers
{
    internal interface IAMFReader
    {
        object ReadData(AMFReader reader);
    }
}
