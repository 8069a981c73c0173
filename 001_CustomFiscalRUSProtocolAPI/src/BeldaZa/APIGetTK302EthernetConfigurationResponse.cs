namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
	/// <summary>
	/// Ethernet settings of the TK302. Addresses are kept as display strings, so callers must parse
	/// them before using them as IP values.
	/// </summary>
	public class APIGetTK302EthernetConfigurationResponse : APIBaseResponse
	{
		public APIGetTK302EthernetConfigurationResponse(int errorCodeValue) : base(errorCodeValue)
		{

		}
		/// <summary>
		/// A null baseResponse yields error code 99 and an empty description.
		/// </summary>
		public APIGetTK302EthernetConfigurationResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
		{
			ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
			ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
		}

		/// <summary>
		/// флаг назначения IP-адреса принтера по DHCP 
		/// </summary>
		public bool DHCPEnabled { get; set; }
		/// <summary> 
		/// Имя принтера 
		/// </summary>
		public string printerName { get; set; }
		/// <summary> 
		/// IP-адрес принтера. Выводится в строковом формате; 
		/// </summary>
		public string IPAddress { get; set; }
		/// <summary>
		/// Маска подсети. Выводится в строковом формате; 
		/// </summary>
		public string NetMask { get; set; }
		/// <summary> 
		/// Шлюз. Выводится в строковом формате. 
		/// </summary>
		public string Gateway { get; set; }
		/// <summary> 
		/// Первичный DNS-сервер. Выводится в строковом формате. 
		/// </summary>
		public string DNS1 { get; set; }
		/// <summary> 
		/// Вторичный DNS-сервер. Выводится в строковом формате. 
		/// </summary>
		public string DNS2 { get; set; }
		/// <summary> 
		/// TCP-порт
		/// </summary>
		public int Port { get; set; }
		/// <summary> 
		/// MAC-адрес.Выводится в строковом формате 
		/// </summary>
		public string MACAddress { get; set; }

	}
}
