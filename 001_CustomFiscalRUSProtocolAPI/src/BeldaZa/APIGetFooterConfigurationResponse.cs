/*
 * Returns footer lines as an array of APITkRow, beside the error fields from APIBaseResponse.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIGetFooterConfigurationResponse : APIBaseResponse
    {
        public APIGetFooterConfigurationResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only the error state, and null gives the generic error. Rows stays null until the
        /// caller assigns an array.
        /// </summary>
        public APIGetFooterConfigurationResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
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
