/*
 * Extends APIFMResponse with a single counter, FMNotACKEDDocs, next to the inherited error fields
 * and FMData.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIFMGetNACKCountResponse : APIFMResponse
    {
        public APIFMGetNACKCountResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// A null baseResponse leaves the generic error code and an empty description.
        /// FMNotACKEDDocs starts at zero in either case.
        /// </summary>
        public APIFMGetNACKCountResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public Int32 FMNotACKEDDocs
        {
            get;
            set;
        }
    }
}
