/*
 * Holds a discount report as a count and an amount for each of sale, sale return, purchase and
 * purchase return, the same layout as APIStatisticReportResponse.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIStatisticDiscountReportResponse : APIBaseResponse
    {
        public APIStatisticDiscountReportResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APIStatisticDiscountReportResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        /// <summary>
        /// Counts are ints and amounts are longs; the class does not relate the amounts to the
        /// counts or to one another.
        /// </summary>
        public int SaleCount { get; set; }
        public long SaleAmount { get; set; }
        public int SaleReturnCount { get; set; }
        public long SaleReturnAmount { get; set; }
        public int PurchaseCount { get; set; }
        public long PurchaseAmount { get; set; }
        public int PurchaseReturnCount { get; set; }
        public long PurchaseReturnAmount { get; set; }
    }
}
