/*
 * Adds a single DateTime to the inherited error code and description.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIGetDateResponse : APIBaseResponse
    {
        public APIGetDateResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only the error fields, and null gives the generic error. Date stays
        /// DateTime.MinValue.
        /// </summary>
        public APIGetDateResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public DateTime Date
        {
            get;
            set;
        }
    }
}
