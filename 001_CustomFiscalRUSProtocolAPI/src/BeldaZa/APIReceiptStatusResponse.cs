/*
 * Reports whether a fiscal or non-fiscal receipt is open, and at which step the fiscal one is.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIReceiptStatusResponse : APIBaseResponse
    {
        public APIReceiptStatusResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APIReceiptStatusResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        public bool FiscalReceiptInProgress { get; set; }
        public bool NotFiscalReceiptInProgress { get; set; }
        /// <summary>
        /// A raw int whose meaning for each value is defined outside this class; it is zero when
        /// not assigned.
        /// </summary>
        public int FiscalReceiptStep { get; set; }
    }
}
