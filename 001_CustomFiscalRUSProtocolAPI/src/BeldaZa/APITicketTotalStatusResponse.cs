/*
 * Carries a ticket's total status: the error fields inherited from APIBaseResponse plus its
 * running amounts, document number and open flag, all set by the caller after construction.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APITicketTotalStatusResponse : APIBaseResponse
    {
        public APITicketTotalStatusResponse(int errorCodeValue)
            : base(errorCodeValue)
        {
        }

        public APITicketTotalStatusResponse(APIBaseResponse baseResponse)
            : base(GlobalConst.E_GENERIC_ERROR)
        {
            // A null source keeps the generic error code and an empty description, so a missing
            // response reads as a failure.
            ErrorCode = (baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode);
            ErrorDescription = (baseResponse == null ? String.Empty : baseResponse.ErrorDescription);
        }

        public Int64 ExtraChargeAmount { get; set; }
        public Int64 DiscountAmount { get; set; }
        public Int64 VoidAmount { get; set; }
        public Int64 ReturnAmount { get; set; }
        public Int64 SubTotal { get; set; }
        public Int64 Remainder { get; set; }
        public Int32 DocumentNumber { get; set; }
        public Boolean IsOpen { get; set; }
    }
}
