/*
 * Reports the device's last recorded error in LastErrorCode and LastErrorDescription, kept
 * separate from the inherited ErrorCode and ErrorDescription, which describe the outcome of the
 * request itself.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APILastErrorResponse : APIBaseResponse
    {
        public APILastErrorResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APILastErrorResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        public int LastErrorCode { get; set; }
        public string LastErrorDescription { get; set; }
    }
}
