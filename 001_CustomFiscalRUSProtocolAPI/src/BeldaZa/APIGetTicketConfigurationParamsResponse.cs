namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
	/// <summary>
	/// Reply with the ticket layout options as separate booleans. Each option is a single switch,
	/// not a packed mask like TicketFormat of the printer parameters reply.
	/// </summary>
	public class APIGetTicketConfigurationParamsResponse : APIBaseResponse
	{
		public APIGetTicketConfigurationParamsResponse(int errorCodeValue) : base(errorCodeValue)
		{

		}
		/// <summary>
		/// A null baseResponse yields error code 99 and an empty description.
		/// </summary>
		public APIGetTicketConfigurationParamsResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
		{
			ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
			ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
		}

		/// <summary>
		/// Асинхронная печать чека. 
		/// </summary>
		public bool AsyncPrint { get; set; }
		/// <summary> 
		/// Печать аннулированного документа. 
		/// </summary>
		public bool CancelledDocPrint { get; set; }
		/// <summary>
		/// Печатать заголовок нефискальных документов.
		/// </summary>
		public bool NotFiscTicketHeader { get; set; }
		/// <summary>
		/// Печатать код товара под названием товара. 
		/// </summary>
		public bool PrintPluCode { get; set; }
		/// <summary>
		/// Печатать промежуточный итог для чеков закрытия. 
		/// </summary>
		public bool PrintSubtotal { get; set; }
		/// <summary>
		/// Печатать количество кусков. 
		/// </summary>
		public bool PrintNumPieces { get; set; }
		/// <summary>
		/// Печатать только ненулевые суммы. 
		/// </summary>
		public bool PrintOnlyIfNotZero { get; set; }
		/// <summary> 
		/// Печатать сведения о периодах. 
		/// </summary>
		public bool PrintPeriodical { get; set; }
		/// <summary> 
		/// Печать информации о кассире. 
		/// </summary>
		public bool PrintOperator { get; set; }
		/// <summary>
		/// Печать количества и цены. 
		/// </summary>
		public bool PrintUnitQty { get; set; }
		/// <summary> 
		/// Печать дубликата чека.
		/// </summary>
		public bool TicketCopy { get; set; }
		/// <summary>
		/// Печатать ставки НДС в заголовках чеков.
		/// </summary>
		public bool PrintDetailVat { get; set; }
		/// <summary> 
		/// Сохранить в формате BMP после печати на ПК. 
		/// </summary>
		public bool SaveTicketBmp { get; set; }
	}
}
