/*
 * An internal abstract base with the same response-code property and SetResponse method as
 * SetElemetVo. The code starts at ServiceResponseCode.Undefined.
 */
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Model
{
    abstract class SetTransferFilterVo
    {
        protected SetTransferFilterVo()
        {
            ServiceResponseCode = ServiceResponseCode.Undefined;
        }

        public ServiceResponseCode ServiceResponseCode { get; set; }

        public void SetResponse(ServiceResponseCode code)
        {
            ServiceResponseCode = code;
        }
    }
}
