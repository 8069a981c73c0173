/*
 * Extends APIFMResponse with an expiration date and two registration counters, so callers also get
 * the raw FMData bytes and the inherited error fields.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIFMExpireResponse : APIFMResponse
    {
        public APIFMExpireResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Takes only the error state of baseResponse, and null gives the generic error with an
        /// empty description. FMExpirationDate stays DateTime.MinValue until it is assigned.
        /// </summary>
        public APIFMExpireResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public DateTime FMExpirationDate
        {
            get;
            set;
        }

        public Int32 FMAvailableRegs
        {
            get;
            set;
        }

        public Int32 FMPerformedRegs
        {
            get;
            set;
        }
    }
}
