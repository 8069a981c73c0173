/*
 * Describes the TK302 USB setup as an address number and a TK302UsbClassEnum class, carried in the
 * shared error-bearing response type.
 */
using Custom.Fiscal.RUSProtocolAPI.Enums;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
	public class APIGetTK302USBConfigurationResponse : APIBaseResponse
	{
		public APIGetTK302USBConfigurationResponse(int errorCodeValue) : base(errorCodeValue)
		{

		}
		/// <summary>
		/// The base gets the generic error code first, then baseResponse's code and description
		/// replace it; with null, the code stays generic and the description empty.
		/// </summary>
		public APIGetTK302USBConfigurationResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
		{
			ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
			ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
		}

		/// <summary> 
		/// USB-адрес. 
		/// </summary>
		public int UsbAddress { get; set; }
		/// <summary>
		/// USB-класс.
		/// </summary>
		public TK302UsbClassEnum UsbClass { get; set; }
	}
}
