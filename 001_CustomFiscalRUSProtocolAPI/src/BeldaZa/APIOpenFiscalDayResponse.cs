/*
 * Carries the result of opening a fiscal day: session and document numbers, the fiscal signature
 * and the cashier name.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIOpenFiscalDayResponse : APIBaseResponse
    {
        public APIOpenFiscalDayResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APIOpenFiscalDayResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        public int SessionNumber { get; set; }
        public int DocumentNumber { get; set; }
        public long FiscalSignature { get; set; }

        /// <summary>
        /// A reference type, so it stays null unless assigned, while the numeric fields above
        /// default to zero.
        /// </summary>
        public string CashierName { get; set; }
    }
}
