/*
 * Returns a hardware test result as a raw byte array in Value, which stays null unless assigned
 * because neither constructor sets it. Errors pass through the inherited code and description.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APITestHardwareResponse : APIBaseResponse
    {
        public APITestHardwareResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APITestHardwareResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        public byte[] Value { get; set; }
    }
}
