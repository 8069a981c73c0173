/*
 * Holds a printer parameter's raw byte value alongside the error code and description kept by the
 * base response.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIGetPrinterParamValue : APIBaseResponse
    {
        private APIPayment.ValueContainer valueContainer = new APIPayment.ValueContainer();

        public APIGetPrinterParamValue(int errorCodeValue)
            : base(errorCodeValue)
        {
        }

        public APIGetPrinterParamValue(APIBaseResponse baseResponse)
            : base(GlobalConst.E_GENERIC_ERROR)
        {
            // Copies the error state of another response; a null response leaves the generic error
            // code with an empty description.
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        public byte[] Value
        {
            get
            {
                // Value reads and writes the container's Data directly.
                return valueContainer.Data;
            }
            set
            {
                valueContainer.Data = value;
            }
        }
    }
}
