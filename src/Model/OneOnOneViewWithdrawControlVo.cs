/*
 * Tracks whether a withdraw redirect was requested and from where. SetWithdrawRedirect raises the
 * flag, WithdrawWasCalled reads it, and Reset puts both back to Nothing and false.
 */
namespace ELVABEX.MVCS.Model
{
    public class OneOnOneViewWithdrawControlVo
    {
        /// <summary>
        /// This is a public field, so writing it directly does not raise the flag that
        /// WithdrawWasCalled reports.
        /// </summary>
        public WithdrawFrom WithdrawFrom = WithdrawFrom.Nothing;
        private bool _widthdrawRedirectSet;

        public OneOnOneViewWithdrawControlVo()
        {
        }

        public void SetWithdrawRedirect(WithdrawFrom withdrawFrom)
        {
            WithdrawFrom = withdrawFrom;
            _widthdrawRedirectSet = true;
        }

        public bool WithdrawWasCalled()
        {
            return _widthdrawRedirectSet;
        }

        public void Reset()
        {
            _widthdrawRedirectSet = false;
            WithdrawFrom = WithdrawFrom.Nothing;
        }
    }
}
