/*
 * Adds one string, EthLocatorName, to the inherited error code and description.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIGetEthLocatorNameResponse : APIBaseResponse
    {
        public APIGetEthLocatorNameResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only the error fields. A null baseResponse gives the generic error, and
        /// EthLocatorName stays null.
        /// </summary>
        public APIGetEthLocatorNameResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public String EthLocatorName
        {
            get;
            set;
        }
    }
}
