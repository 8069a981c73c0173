/*
 * Holds an X report result: the inherited error fields plus whether the day is open and the
 * session number.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIXReportResponse : APIBaseResponse
    {
        public APIXReportResponse(int errorCodeValue)
            : base(errorCodeValue)
        {
        }

        public APIXReportResponse(APIBaseResponse baseResponse)
            : base(GlobalConst.E_GENERIC_ERROR)
        {
            // A null source falls back to the generic error code and an empty description.
            ErrorCode = (baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode);
            ErrorDescription = (baseResponse == null ? String.Empty : baseResponse.ErrorDescription);
        }

        public Boolean IsDayOpen { get; set; }
        public int SessionNumber { get; set; }
    }
}
