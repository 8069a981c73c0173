/*
 * Returns the ejector settings with the same four names as APIEjector. Here Presentation and
 * Ejection are Boolean, while TicketMode and Direction stay int.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIGetEjectorConfigResponse : APIBaseResponse
    {
        public APIGetEjectorConfigResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only the error state from baseResponse, and null yields the generic error with an
        /// empty description. The Boolean settings then read false and the ints read zero.
        /// </summary>
        public APIGetEjectorConfigResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public int TicketMode
        {
            get;
            set;
        }

        public Boolean Presentation
        {
            get;
            set;
        }

        public Boolean Ejection
        {
            get;
            set;
        }

        public int Direction
        {
            get;
            set;
        }
    }
}
