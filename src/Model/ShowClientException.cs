/*
 * An Entity, not a System.Exception, that carries an error code, a header and a full message for
 * the client; its Id is fixed rather than taken from the record.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class ShowClientException : Entity
    {
        public const string TypeName = "exception_showclient";

        public ShowClientException(IDictionary<string, object> dict) : base(TypeName, dict)
        {
            Type = TypeName;
            // Every instance shares the Id "exception_showclient"; because the Id is set here, the
            // constructor does no non-empty Id check.
            Id = TypeName;
        }

        public string Code
        {
            get
            {
                return MapToString("code", string.Empty);
            }
        }

        public string ErrorHeader
        {
            get
            {
                return MapToString("err_header", string.Empty);
            }
        }

        public string ErrorMessageFull
        {
            get
            {
                return MapToString("err_message_full", string.Empty);
            }
        }
    }
}
