/*
 * Extends APIFMResponse with two integers, FMCurrentFFD and FMPossibleFFD, alongside the inherited
 * error fields and FMData.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIFMGetFormatResponse : APIFMResponse
    {
        public APIFMGetFormatResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only ErrorCode and ErrorDescription. When baseResponse is null, the generic error
        /// and an empty string are kept.
        /// </summary>
        public APIFMGetFormatResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public Int32 FMCurrentFFD
        {
            get;
            set;
        }

        public Int32 FMPossibleFFD
        {
            get;
            set;
        }
    }
}
