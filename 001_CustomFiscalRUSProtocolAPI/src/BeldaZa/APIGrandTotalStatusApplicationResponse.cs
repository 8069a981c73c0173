/*
 * Collects cumulative operation statistics in four blocks of identical shape: sale, sale return,
 * purchase and purchase return. Each block has a ticket count, an overall payment amount, seven
 * per-payment amounts and six VAT amounts, and a block of correction counts and amounts follows.
 * Counts are int and money values are long. Every member is a plain settable property with no
 * derived values, and the error state comes from the base response.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
	public class APIGrandTotalStatusApplicationResponse : APIBaseResponse
	{
		public APIGrandTotalStatusApplicationResponse(int errorCodeValue) : base(errorCodeValue)
		{

		}
		/// <summary>
		/// Starts from the generic error, then copies the code and description from baseResponse; a
		/// null argument leaves the generic code and an empty description.
		/// </summary>
		public APIGrandTotalStatusApplicationResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
		{
			ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
			ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
		}

		/// <summary>
		/// Stored on its own; no code here ties it to the per-block ticket counts below.
		/// </summary>
		public int OperationTotalCount { get; set; }
		public int SaleTicketCount { get; set; }
		/// <summary>
		/// Aggregate for the block, kept separately from SalePayment1Amount through
		/// SalePayment7Amount rather than summed from them.
		/// </summary>
		public long SalePaymentAmounts { get; set; }
		public long SalePayment1Amount { get; set; }
		public long SalePayment2Amount { get; set; }
		public long SalePayment3Amount { get; set; }
		public long SalePayment4Amount { get; set; }
		public long SalePayment5Amount { get; set; }
		public long SalePayment6Amount { get; set; }
		public long SalePayment7Amount { get; set; }
		/// <summary>
		/// Six VAT slots per block against seven payment slots; the same 1 to 6 numbering repeats
		/// in each of the four blocks.
		/// </summary>
		public long SaleVat1Amount { get; set; }
		public long SaleVat2Amount { get; set; }
		public long SaleVat3Amount { get; set; }
		public long SaleVat4Amount { get; set; }
		public long SaleVat5Amount { get; set; }
		public long SaleVat6Amount { get; set; }
		public int SaleReturnTicketCount { get; set; }
		public long SaleReturnPaymentAmounts { get; set; }
		public long SaleReturnPayment1Amount { get; set; }
		public long SaleReturnPayment2Amount { get; set; }
		public long SaleReturnPayment3Amount { get; set; }
		public long SaleReturnPayment4Amount { get; set; }
		public long SaleReturnPayment5Amount { get; set; }
		public long SaleReturnPayment6Amount { get; set; }
		public long SaleReturnPayment7Amount { get; set; }
		public long SaleReturnVat1Amount { get; set; }
		public long SaleReturnVat2Amount { get; set; }
		public long SaleReturnVat3Amount { get; set; }
		public long SaleReturnVat4Amount { get; set; }
		public long SaleReturnVat5Amount { get; set; }
		public long SaleReturnVat6Amount { get; set; }

		/// <summary>
		/// The purchase block repeats the sale block's layout: ticket count, aggregate, seven
		/// payment amounts and six VAT amounts.
		/// </summary>
		public int PurchaseTicketCount { get; set; }
		public long PurchasePaymentAmounts { get; set; }
		public long PurchasePayment1Amount { get; set; }
		public long PurchasePayment2Amount { get; set; }
		public long PurchasePayment3Amount { get; set; }
		public long PurchasePayment4Amount { get; set; }
		public long PurchasePayment5Amount { get; set; }
		public long PurchasePayment6Amount { get; set; }
		public long PurchasePayment7Amount { get; set; }
		public long PurchaseVat1Amount { get; set; }
		public long PurchaseVat2Amount { get; set; }
		public long PurchaseVat3Amount { get; set; }
		public long PurchaseVat4Amount { get; set; }
		public long PurchaseVat5Amount { get; set; }
		public long PurchaseVat6Amount { get; set; }
		/// <summary>
		/// The purchase return block is the last of the four with payment and VAT breakdowns.
		/// </summary>
		public int PurchaseReturnTicketCount { get; set; }
		public long PurchaseReturnPaymentAmounts { get; set; }
		public long PurchaseReturnPayment1Amount { get; set; }
		public long PurchaseReturnPayment2Amount { get; set; }
		public long PurchaseReturnPayment3Amount { get; set; }
		public long PurchaseReturnPayment4Amount { get; set; }
		public long PurchaseReturnPayment5Amount { get; set; }
		public long PurchaseReturnPayment6Amount { get; set; }
		public long PurchaseReturnPayment7Amount { get; set; }
		public long PurchaseReturnVat1Amount { get; set; }
		public long PurchaseReturnVat2Amount { get; set; }
		public long PurchaseReturnVat3Amount { get; set; }
		public long PurchaseReturnVat4Amount { get; set; }
		public long PurchaseReturnVat5Amount { get; set; }
		public long PurchaseReturnVat6Amount { get; set; }

		/// <summary>
		/// The correction block has only a count and one amount per operation kind, with no payment
		/// or VAT breakdown.
		/// </summary>
		public int CorrectionTotalCount { get; set; }
		public int SaleCorrectionCount { get; set; }
		public long SaleCorrectionAmount { get; set; }
		public int SaleReturnCorrectionCount { get; set; }
		public long SaleReturnCorrectionAmount { get; set; }
		public int PurchaseCorrectionCount { get; set; }
		public long PurchaseCorrectionAmount { get; set; }
		public int PurchaseReturnCorrectionCount { get; set; }
		public long PurchaseReturnCorrectionAmount { get; set; }
	}

}
