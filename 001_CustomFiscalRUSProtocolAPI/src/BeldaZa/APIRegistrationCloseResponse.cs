/*
 * Carries the result of closing registration: session and document numbers, the fiscal signature
 * and the cashier name, the same shape as the open-day result.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIRegistrationCloseResponse : APIBaseResponse
    {
        public APIRegistrationCloseResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APIRegistrationCloseResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        public int SessionNumber { get; set; }
        public int DocumentNumber { get; set; }
        public long FiscalSignature { get; set; }
        /// <summary>
        /// Stays null unless assigned.
        /// </summary>
        public string CashierName { get; set; }
    }
}
