/*
 * Reports the real-time clock correction as a plain integer next to the inherited error code and
 * description.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
	public class APIGetRTCCorrectionResponse : APIBaseResponse
	{
		public APIGetRTCCorrectionResponse(int errorCodeValue) : base(errorCodeValue)
		{

		}
		/// <summary>
		/// A null baseResponse leaves the generic error code and an empty description.
		/// </summary>
		public APIGetRTCCorrectionResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
		{
			ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
			ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
		}

		public int RTCCorrection { get; set; }
	}
}
