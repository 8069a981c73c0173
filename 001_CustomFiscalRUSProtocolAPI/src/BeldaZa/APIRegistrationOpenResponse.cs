/*
 * Carries the document number and fiscal signature from opening registration. The copying
 * constructor uses the generic error when given null.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIRegistrationOpenResponse : APIBaseResponse
    {
        public APIRegistrationOpenResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APIRegistrationOpenResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        public int DocumentNumber { get; set; }
        public long FiscalSignature { get; set; }
    }
}
