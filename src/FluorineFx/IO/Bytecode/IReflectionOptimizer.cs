/*
 * Creates instances and reads their data from an AMFReader according to a ClassDefinition.
 */
using FluorineFx.AMF3;

namespace FluorineFx.IO.Bytecode
{
    public interface IReflectionOptimizer
    {
        object CreateInstance();
        object ReadData(AMFReader reader, ClassDefinition classDefinition);
    }
}
