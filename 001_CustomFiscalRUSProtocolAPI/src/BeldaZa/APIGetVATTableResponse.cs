namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
	/// <summary>
	/// Tax rate table. The summary gives 10 bytes for 5 labels, that is two bytes per rate.
	/// </summary>
	public class APIGetVATTableResponse : APIBaseResponse
	{
		public APIGetVATTableResponse(int errorCodeValue) : base(errorCodeValue)
		{

		}
		/// <summary>
		/// A null baseResponse yields error code 99 and an empty description.
		/// </summary>
		public APIGetVATTableResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
		{
			ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
			ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
		}

		/// <summary>
		/// Таблица ставок налога. Задает текущие ставки налога для определенных ярлыков налогового отдела. Этим ярлыкам в соответствие ставятся сервисные ярлыки - имя-буква, имя-цифра. Это поле имеет длину 10 байт (5 ярлыков). 
		/// </summary>
		public int[] Items { get; set; }
	}
}
