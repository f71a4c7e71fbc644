/*
 * Strange IoC signal that hands each listener a TranslationEntityChangedVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class TranslationEntityChangedSignal: Signal<TranslationEntityChangedVo>
    {
        public TranslationEntityChangedSignal(): base()
        { }
    }
}
