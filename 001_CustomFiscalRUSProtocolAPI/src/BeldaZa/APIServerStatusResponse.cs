/*
 * Holds connection status for the OFD, OISM and ASOKP servers as ushort ping and last-connection
 * results, the current timeout, and the Last1206, Last1068 and LastOFDError values as ints.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIServerStatusResponse : APIBaseResponse
    {
        public APIServerStatusResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        /// <summary>
        /// This constructor sets no status field, so they all stay zero and a zero ping status
        /// alone does not show that the request succeeded; check ErrorCode.
        /// </summary>
        public APIServerStatusResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        public ushort OFDPingStatus { get; set; }
        public ushort OISMPingStatus { get; set; }
        public ushort ASOKPPingStatus { get; set; }
        public ushort OFDLastRealConnectionResult { get; set; }
        public ushort OISMMCLastRealConnectionResult { get; set; }
        public ushort OISMNotifyLastRealConnectionResult { get; set; }
        public ushort ASOKPLastRealConnectionResult { get; set; }
        public ushort ActualTimeout { get; set; }
        public int Last1206 { get; set; }
        public int Last1068 { get; set; }
        public int LastOFDError { get; set; }
    }
}
