/*
 * Extends APIFMResponse with three integers for session state, session number and document number,
 * on top of the inherited error fields and FMData.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIFMRecentSessionParamsResponse : APIFMResponse
    {
        public APIFMRecentSessionParamsResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only the error state. A null baseResponse yields the generic error code and an
        /// empty description, and the three integers remain zero.
        /// </summary>
        public APIFMRecentSessionParamsResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public Int32 FMSessionState
        {
            get;
            set;
        }

        public Int32 FMSessionNumber
        {
            get;
            set;
        }
        
        public Int32 FMFDNumber
        {
            get;
            set;
        }
    }
}
