/*
 * Adds a raw byte array, Value, to the inherited error code and description.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIFileReadResponse : APIBaseResponse
    {
        public APIFileReadResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Takes only the error fields from baseResponse. Null gives the generic error, and Value
        /// stays null.
        /// </summary>
        public APIFileReadResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public Byte[] Value
        {
            get;
            set;
        }
    }
}
