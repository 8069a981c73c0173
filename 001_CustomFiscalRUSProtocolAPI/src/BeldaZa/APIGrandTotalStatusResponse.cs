/*
 * Holds the grand-total counters read back from the fiscal device as plain settable properties,
 * grouped into four operation kinds (sale, sale return, purchase, purchase return) plus a
 * correction block. Each kind carries an int ticket count, an aggregate amount, five payment
 * amounts and six VAT amounts as longs. The error fields come from APIBaseResponse, so a caller
 * checks ErrorCode before trusting any counter. Every counter starts at zero and changes only when
 * the code building the instance assigns it.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIGrandTotalStatusResponse : APIBaseResponse
    {
        /// <summary>
        /// Use when the error code is already known; no counter is set, so every numeric property
        /// stays at zero.
        /// </summary>
        public APIGrandTotalStatusResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        /// <summary>
        /// Lets an earlier, more general response be passed on as this type. A null argument yields
        /// the generic error code with an empty description, and the counters stay at zero in
        /// either case.
        /// </summary>
        public APIGrandTotalStatusResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            // Reassigned even though the base constructor already set 99, so the passed response's code replaces
            // 99.
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            // The description becomes an empty string rather than null for a null argument, so it
            // can be read without a null check.
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        /// <summary>
        /// Stored on its own; the class does not compute it from the four ticket counts below.
        /// </summary>
        public int OperationTotalCount { get; set; }

        /// <summary>
        /// The numbered payment and VAT slots are independent properties, and nothing here ties
        /// their sum to SalePaymentAmounts; the same holds for the three blocks that follow.
        /// </summary>
        public int SaleTicketCount { get; set; }
        public long SalePaymentAmounts { get; set; }
        public long SalePayment1Amount { get; set; }
        public long SalePayment2Amount { get; set; }
        public long SalePayment3Amount { get; set; }
        public long SalePayment4Amount { get; set; }
        public long SalePayment5Amount { get; set; }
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
        public long SaleReturnVat1Amount { get; set; }
        public long SaleReturnVat2Amount { get; set; }
        public long SaleReturnVat3Amount { get; set; }
        public long SaleReturnVat4Amount { get; set; }
        public long SaleReturnVat5Amount { get; set; }
        public long SaleReturnVat6Amount { get; set; }

        public int PurchaseTicketCount { get; set; }
        public long PurchasePaymentAmounts { get; set; }
        public long PurchasePayment1Amount { get; set; }
        public long PurchasePayment2Amount { get; set; }
        public long PurchasePayment3Amount { get; set; }
        public long PurchasePayment4Amount { get; set; }
        public long PurchasePayment5Amount { get; set; }
        public long PurchaseVat1Amount { get; set; }
        public long PurchaseVat2Amount { get; set; }
        public long PurchaseVat3Amount { get; set; }
        public long PurchaseVat4Amount { get; set; }
        public long PurchaseVat5Amount { get; set; }
        public long PurchaseVat6Amount { get; set; }

        public int PurchaseReturnTicketCount { get; set; }
        public long PurchaseReturnPaymentAmounts { get; set; }
        public long PurchaseReturnPayment1Amount { get; set; }
        public long PurchaseReturnPayment2Amount { get; set; }
        public long PurchaseReturnPayment3Amount { get; set; }
        public long PurchaseReturnPayment4Amount { get; set; }
        public long PurchaseReturnPayment5Amount { get; set; }
        public long PurchaseReturnVat1Amount { get; set; }
        public long PurchaseReturnVat2Amount { get; set; }
        public long PurchaseReturnVat3Amount { get; set; }
        public long PurchaseReturnVat4Amount { get; set; }
        public long PurchaseReturnVat5Amount { get; set; }
        public long PurchaseReturnVat6Amount { get; set; }

        /// <summary>
        /// Corrections keep one count and one amount per operation kind, with no payment or VAT
        /// split; CorrectionTotalCount is not derived from the four counts.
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
