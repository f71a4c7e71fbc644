/*
 * A Unity ContextView whose Start creates the root GameContext, passing itself as that context's
 * view.
 */
using ELVABEX.MVCS;
using ELVABEX.MVCS.Controller;
using strange.extensions.context.impl;

namespace ELVABEX
{
    public class GameBootstrap : ContextView
    {
        /// <summary>
        /// Starts the root context
        /// </summary>
        protected void Start()
        {
            context = new GameContext(this);
        }
    }
}
