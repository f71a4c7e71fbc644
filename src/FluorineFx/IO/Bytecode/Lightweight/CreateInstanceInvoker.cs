/*
 * Parameterless delegate that returns an object, the same shape as
 * IReflectionOptimizer.CreateInstance.
 */
namespace FluorineFx.IO.Bytecode.Lightweight
{
    internal delegate object CreateInstanceInvoker();
}
