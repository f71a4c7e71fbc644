/*
 * Status record with a numeric "code" and constants for success (200), game error (500) and
 * service error (900) to compare it against.
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class SaiStatusCode : Entity
    {
        public const int CodeGameError = 500;
        public const int CodeSaiError  = 900;
        public const int CodeSuccess   = 200;

        public const string TypeName = "v_sai_status_code";

        public SaiStatusCode(IDictionary<string, object> dictParams) : base("v_sai_status_code", dictParams)
        {
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        /// <summary>
        /// A missing code reads as 0, which matches none of the three constants.
        /// </summary>
        public int Code
        {
            get
            {
                return MapToInt("code", 0);
            }
        }
    }
}
