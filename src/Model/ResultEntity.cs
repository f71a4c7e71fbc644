/*
 * Wraps a "result" record whose only field is the boolean "value", read with false as the default,
 * after the usual non-empty Id check.
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class ResultEntity : Entity
    {
        public const string TypeName = "result";

        public ResultEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
        {
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        public bool Value
        {
            get
            {
                return MapToBool("value", false);
            }
        }
    }
}
