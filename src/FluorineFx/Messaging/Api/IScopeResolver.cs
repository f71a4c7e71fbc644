/*
 * Resolves a path to an IScope, either with one argument or from a given root scope, and exposes
 * the global scope.
 */
namespace FluorineFx.Messaging.Api
{
    public interface IScopeResolver
    {
        IGlobalScope GlobalScope { get; }
        IScope ResolveScope(string path);
        IScope ResolveScope(IScope root, string path);
    }
}
