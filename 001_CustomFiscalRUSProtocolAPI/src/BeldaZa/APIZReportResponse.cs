/*
 * Holds a Z report result: the inherited error fields plus session and document numbers, a fiscal
 * signature and the cashier name, all set after construction.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIZReportResponse : APIBaseResponse
    {
        public APIZReportResponse(int errorCodeValue)
            : base(errorCodeValue)
        {
        }

        public APIZReportResponse(APIBaseResponse baseResponse)
            : base(GlobalConst.E_GENERIC_ERROR)
        {
            // The base call sets a generic error first, and these lines replace it with the
            // source's values unless the source is null.
            ErrorCode = (baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode);
            ErrorDescription = (baseResponse == null ? String.Empty : baseResponse.ErrorDescription);
        }
        public int SessionNumber { get; set; }
        public int DocumentNumber { get; set; }
        public long FiscalSignature { get; set; }
        public string CashierName { get; set; }
    }
}
