/*
 * Shared base for the FM response types. It adds FMData, a raw byte array that stays null until
 * assigned, to the APIBaseResponse error fields.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIFMResponse : APIBaseResponse
    {
        public APIFMResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Wraps the error state of an existing response, and null falls back to the generic error.
        /// </summary>
        public APIFMResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public Byte[] FMData
        {
            get;
            set;
        }
    }
}
