using Custom.Fiscal.RUSProtocolAPI.Enums;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
	/// <summary>
	/// Serial line settings of the TK302. Parity 0 means no parity check.
	/// </summary>
	public class APIGetTK302RS232ConfigurationResponse : APIBaseResponse
	{
		public APIGetTK302RS232ConfigurationResponse(int errorCodeValue) : base(errorCodeValue)
		{

		}
		/// <summary>
		/// A null baseResponse yields error code 99 and an empty description.
		/// </summary>
		public APIGetTK302RS232ConfigurationResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
		{
			ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
			ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
		}

		/// <summary> 
		/// Скорость обмена. 
		/// </summary>
		public int Baudrate { get; set; }
		/// <summary>
		/// Количество бит в кадре.
		/// </summary>
		public int BitNumber { get; set; }
		/// <summary> 
		/// Тип управления. 
		/// </summary>
		public TK302HandshakeEnum Handshake { get; set; }
		/// <summary>
		/// Число символов в мс ожидания.
		/// </summary>
		public int BusyCondition { get; set; }
		/// <summary>
		/// Длина данных управления.
		/// </summary>
		public int DataLength { get; set; }
		/// <summary> 
		/// Четность (0 - без проверки).
		/// </summary>
		public int Parity { get; set; }
	}
}
