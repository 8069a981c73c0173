/*
 * Counts the documents not yet transmitted, both in total and as a ticket count and an amount for
 * each of sale, sale return, purchase and purchase return.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APINotTrasmittedCounterStatusResponse : APIBaseResponse
    {
        public APINotTrasmittedCounterStatusResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APINotTrasmittedCounterStatusResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        /// <summary>
        /// Stored separately and not computed from the four ticket counts; all of these fields stay
        /// zero when the instance comes from either constructor alone.
        /// </summary>
        public int NotTrasmittedCount { get; set; }
        public int SaleTicketCount { get; set; }
        public long SaleAmount { get; set; }
        public int SaleReturnTicketCount { get; set; }
        public long SaleReturnAmount { get; set; }
        public int PurchaseTicketCount { get; set; }
        public long PurchaseAmount { get; set; }
        public int PurchaseReturnTicketCount { get; set; }
        public long PurchaseReturnAmount { get; set; }
    }
}
