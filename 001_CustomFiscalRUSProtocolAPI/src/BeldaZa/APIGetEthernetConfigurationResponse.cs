/*
 * Reports an Ethernet setup: a DHCP flag, the address, mask, gateway, DNS and MAC as strings, and
 * an integer port.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIGetEthernetConfigurationResponse : APIBaseResponse
    {
        public APIGetEthernetConfigurationResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Only the error state comes from baseResponse, and null yields the generic error with an
        /// empty description.
        /// </summary>
        public APIGetEthernetConfigurationResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public Boolean DHCPEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// The addresses are kept as strings, so no format is checked here. Each is null until
        /// assigned.
        /// </summary>
        public String IPAddress
        {
            get;
            set;
        }

        public String NetMask
        {
            get;
            set;
        }

        public String Gateway
        {
            get;
            set;
        }

        public String DNS
        {
            get;
            set;
        }

        public Int32 Port
        {
            get;
            set;
        }

        public String MACAddress
        {
            get;
            set;
        }
    }
}
