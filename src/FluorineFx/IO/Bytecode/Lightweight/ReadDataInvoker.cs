/*
 * Delegate with the same shape as IReflectionOptimizer.ReadData: a reader and a class definition
 * go in, an object comes out.
 */
using FluorineFx.AMF3;

namespace FluorineFx.IO.Bytecode.Lightweight
{
    internal delegate object ReadDataInvoker(AMFReader reader, ClassDefinition classDefinition);
}
