/*
 * Reports the USB profile as a UsbProfileEnum value alongside the inherited error code and
 * description.
 */
using Custom.Fiscal.RUSProtocolAPI.Enums;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
	public class APIGetUSBProfileConfigurationResponse : APIBaseResponse
	{
		public APIGetUSBProfileConfigurationResponse(int errorCodeValue) : base(errorCodeValue)
		{

		}
		/// <summary>
		/// Chains to the generic error so a null baseResponse still yields a failure code, with an
		/// empty description.
		/// </summary>
		public APIGetUSBProfileConfigurationResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
		{
			ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
			ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
		}

		/// <summary> 
		/// Профиль USB. 
		/// </summary>
		public UsbProfileEnum Profile { get; set; }
	}
}
