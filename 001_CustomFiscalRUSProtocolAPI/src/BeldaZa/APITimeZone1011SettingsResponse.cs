/*
 * Pairs a TimeZoneTAGEnum setting with the error code and description shared through
 * APIBaseResponse.
 */
using System;
using Custom.Fiscal.RUSProtocolAPI.Enums;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APITimeZone1011SettingsResponse : APIBaseResponse
    {
        public APITimeZone1011SettingsResponse(int errorCodeValue)
            : base(errorCodeValue)
        {
        }

        public APITimeZone1011SettingsResponse(APIBaseResponse baseResponse)
            : base(GlobalConst.E_GENERIC_ERROR)
        {
            // Error fields are copied from an existing response, and a null source leaves a
            // generic error with empty text.
            ErrorCode = (baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode);
            ErrorDescription = (baseResponse == null ? String.Empty : baseResponse.ErrorDescription);
        }

        public TimeZoneTAGEnum TimeZone1011 { get; set; }
    }
}
