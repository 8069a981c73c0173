/*
 * Carries only the outcome of printing a receipt item through the inherited error code and
 * description; there are no other fields.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIPrintRecItemResponse : APIBaseResponse
    {
        public APIPrintRecItemResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APIPrintRecItemResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

    }
}
