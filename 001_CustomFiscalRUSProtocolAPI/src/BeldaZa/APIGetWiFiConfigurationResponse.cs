using Custom.Fiscal.RUSProtocolAPI.Enums;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
	/// <summary>
	/// WiFi settings. Unlike the Ethernet reply it has a single DNS entry, and it returns the
	/// network password as plain text.
	/// </summary>
	public class APIGetWiFiConfigurationResponse : APIBaseResponse
	{
		public APIGetWiFiConfigurationResponse(int errorCodeValue) : base(errorCodeValue)
		{

		}
		/// <summary>
		/// A null baseResponse yields error code 99 and an empty description.
		/// </summary>
		public APIGetWiFiConfigurationResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
		{
			ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
			ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
		}

		/// <summary> 
		/// признак включения WiFi 
		/// </summary>
		public bool WiFiEnabled { get; set; }
		/// <summary> 
		/// SSID 
		/// </summary>
		public string SSID { get; set; }
		/// <summary> 
		/// тип безопасности 
		/// </summary>
		public SecurityTypeEnum SecurityType { get; set; }
		/// <summary> 
		/// пароль сети WiFi 
		/// </summary>
		public string Password { get; set; }
		/// <summary> 
		/// флаг назначения IP-адреса принтера по DHCP 
		/// </summary>
		public bool DHCPEnabled { get; set; }
		/// <summary> 
		/// IP-адрес принтера 
		/// </summary>
		public string IPAddress { get; set; }
		/// <summary>
		/// маска подсети 
		/// </summary>
		public string NetMask { get; set; }
		/// <summary> 
		/// шлюз 
		/// </summary>
		public string Gateway { get; set; }
		/// <summary> 
		/// DNS-сервер 
		/// </summary>
		public string DNS { get; set; }
		/// <summary> 
		/// TCP порт 
		/// </summary>
		public int Port { get; set; }
		/// <summary> 
		/// MAC-адрес 
		/// </summary>
		public string MACAddress { get; set; }

	}
}
