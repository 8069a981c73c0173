/*
 * Holds the data of the last document in the fiscal storage: document and fiscal document numbers,
 * fiscal signature, registration and serial numbers, taxation details and the user TIN. The second
 * constructor copies errors from another response, or uses the generic error when that response is
 * null.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APILastFMReceiptDataResponse : APIBaseResponse
    {
        public APILastFMReceiptDataResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }
        public APILastFMReceiptDataResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }
        public int DocumentNumber { get; set; }
        public long FiscalSignature { get; set; }
        /// <summary>
        /// Held as a plain int rather than a DateTime; its encoding is set by the code that fills
        /// it.
        /// </summary>
        public int Date { get; set; }
        public string ECRRegistrationNumber { get; set; }
        public int FiscalDocumentNumber { get; set; }
        public string FNSerialNumber { get; set; }
        public string TaxationAuthorityWS { get; set; }
        public int TaxationType { get; set; }
        public string UserTIN { get; set; }
    }
}
