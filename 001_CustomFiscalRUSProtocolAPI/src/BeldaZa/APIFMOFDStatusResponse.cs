/*
 * Extends APIFMResponse with five values: two status integers, a count of documents for
 * transmission, and the number and date of the first of them.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIFMOFDStatusResponse : APIFMResponse
    {
        public APIFMOFDStatusResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Only the error code and description come from baseResponse, and null falls back to the
        /// generic error with an empty string.
        /// </summary>
        public APIFMOFDStatusResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public Int32 FMDataExchangeStatus
        {
            get;
            set;
        }

        public Int32 FMStateOfExchange
        {
            get;
            set;
        }

        public Int32 FMQuantityForTramsmition
        {
            get;
            set;
        }

        public Int32 FMFirstFDNumberToTransmition
        {
            get;
            set;
        }

        /// <summary>
        /// Holds DateTime.MinValue until set, since neither constructor assigns it.
        /// </summary>
        public DateTime FMFirstFDDateToTransmition
        {
            get;
            set;
        }
    }
}
