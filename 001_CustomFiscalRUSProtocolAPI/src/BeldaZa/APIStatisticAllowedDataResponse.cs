/*
 * Exposes eight raw bytes, Data_00 to Data_07, as separate byte properties, without decoding their
 * meaning.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIStatisticAllowedDataResponse : APIBaseResponse
    {
        public APIStatisticAllowedDataResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APIStatisticAllowedDataResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        /// <summary>
        /// Each byte defaults to 0, so an error response from either constructor reports all eight
        /// as zero; check ErrorCode before reading them.
        /// </summary>
        public byte Data_00 { get; set; }
        public byte Data_01 { get; set; }
        public byte Data_02 { get; set; }
        public byte Data_03 { get; set; }
        public byte Data_04 { get; set; }
        public byte Data_05 { get; set; }
        public byte Data_06 { get; set; }
        public byte Data_07 { get; set; }
    }
}
