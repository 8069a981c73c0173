/*
 * Returns a document number and its fiscal signature, held as a long, together with the inherited
 * error state.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
	public class APIGetReportPaymentResponse : APIBaseResponse
	{
		public APIGetReportPaymentResponse(int errorCodeValue) : base(errorCodeValue)
		{

		}
		/// <summary>
		/// Without a source response the object reports the generic error with an empty
		/// description.
		/// </summary>
		public APIGetReportPaymentResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
		{
			ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
			ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
		}

		public int DocumentNumber { get; set; }
		public long FiscalSignature { get; set; }
	}
}
