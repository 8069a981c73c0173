/*
 * Holds a printer parameter value as raw bytes alongside the error code and description inherited
 * from the base response.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
	public class APIGetPrinterParamValueResponse : APIBaseResponse
	{
		public APIGetPrinterParamValueResponse(int errorCodeValue) : base(errorCodeValue)
		{

		}
		/// <summary>
		/// Copies the error code and description from baseResponse; a null source keeps the generic
		/// error.
		/// </summary>
		public APIGetPrinterParamValueResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
		{
			ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
			ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
		}

		public byte[] Value { get; set; }

	}
}
