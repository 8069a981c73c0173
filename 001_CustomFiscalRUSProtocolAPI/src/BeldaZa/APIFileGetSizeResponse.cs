/*
 * Adds a 64-bit Size to the error code and description inherited from APIBaseResponse.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIFileGetSizeResponse : APIBaseResponse
    {
        public APIFileGetSizeResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only the error state from baseResponse, and null falls back to the generic error
        /// with an empty description.
        /// </summary>
        public APIFileGetSizeResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public Int64 Size
        {
            get;
            set;
        }
    }
}
