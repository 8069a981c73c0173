/*
 * Holds the date, number and amount of the last receipt; the inherited error fields decide whether
 * these values mean anything.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APILastReceiptDataResponse : APIBaseResponse
    {
        public APILastReceiptDataResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APILastReceiptDataResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        /// <summary>
        /// A DateTime here, unlike the int Date of the fiscal-storage variant; it is
        /// DateTime.MinValue when never assigned.
        /// </summary>
        public DateTime Date { get; set; }
        public int DocumentNumber { get; set; }
        public long DocumentAmount { get; set; }
    }
}
