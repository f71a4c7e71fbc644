// Stand-in for StrangeIoC's context.api: the context contract and the names of its own bindings.
namespace strange.extensions.context.api
{
    public enum ContextKeys
    {
        /// <summary>The IContext itself.</summary>
        CONTEXT,
        /// <summary>The GameObject of the ContextView.</summary>
        CONTEXT_VIEW,
    }

    public interface IContext
    {
        /// <summary>The GameObject of the context view.</summary>
        object GetContextView();
        void AddView(object view);
        void RemoveView(object view);
        /// <summary>Called when the context view is destroyed.</summary>
        void OnRemove();
    }
}
