/*
 * Returns header lines as an array of APITkRow, beside the error fields from APIBaseResponse.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIGetHeaderConfigurationResponse : APIBaseResponse
    {
        public APIGetHeaderConfigurationResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only the error state, and null gives the generic error. Rows stays null until an
        /// array is assigned.
        /// </summary>
        public APIGetHeaderConfigurationResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public APITkRow[] Rows
        {
            get;
            set;
        }
    }
}
