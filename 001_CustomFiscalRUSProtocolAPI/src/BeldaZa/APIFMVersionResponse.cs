/*
 * Extends APIFMResponse with a version string and an integer type code.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIFMVersionResponse : APIFMResponse
    {
        public APIFMVersionResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Only the error fields are copied from baseResponse. Null yields the generic error code
        /// and an empty description.
        /// </summary>
        public APIFMVersionResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        /// <summary>
        /// Null until assigned, including when the response carries an error.
        /// </summary>
        public String FMVersion
        {
            get;
            set;
        }
             
        public Int32 FMType
        {
            get;
            set;
        }       
    }
}
