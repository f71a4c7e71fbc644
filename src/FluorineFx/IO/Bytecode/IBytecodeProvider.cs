/*
 * Internal factory that returns an IReflectionOptimizer for a type, a class definition, a reader
 * and an instance.
 */
using FluorineFx.AMF3;

namespace FluorineFx.IO.Bytecode
{
    internal interface IBytecodeProvider
    {
        IReflectionOptimizer GetReflectionOptimizer(System.Type type, ClassDefinition classDefinition, AMFReader reader, object instance);
    }
}
