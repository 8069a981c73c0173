/*
 * Holds ticket details: the ticket type, the daily ticket and document counts, the number and
 * fiscal signature of the last fiscal document, and a raw int reason code for an OFD refusal.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APITicketInfoResponse : APIBaseResponse
    {
        public APITicketInfoResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APITicketInfoResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        public int TicketType { get; set; }
        public int TicketDayCount { get; set; }
        public int DocumentDayCount { get; set; }
        public int LastFDDocumentNumber { get; set; }
        public long LastFDFiscalSignature { get; set; }
        /// <summary>
        /// Defaults to 0 like the other ints, so read it only when ErrorCode shows success.
        /// </summary>
        public int ReasonOfdRefusal { get; set; }
    }
}
