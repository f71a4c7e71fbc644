/*
 * Base for update requests that carry a service response code. The code starts at Undefined until
 * SetResponse or the public setter stores a result.
 */
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Model
{
    public abstract class SetElemetVo
    {
        protected SetElemetVo()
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
