/*
 * Holds a statistic report as one count and one amount per operation kind: sale, sale return,
 * purchase and purchase return. The second constructor copies errors from another response, or
 * uses the generic error when the source is null.
 */
using Custom.Fiscal.RUSProtocolAPI.Enums;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIStatisticReportResponse : APIBaseResponse
    {
        public APIStatisticReportResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APIStatisticReportResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }


        /// <summary>
        /// Every count and amount defaults to zero, so an empty report and a failed request look
        /// alike unless ErrorCode is checked.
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
