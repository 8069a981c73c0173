/*
 * Reports a communication setup. Enums from the Enums namespace cover protocol, handshake, PC
 * channel type and paper-missing handling, alongside a baud rate, a bit number and three Boolean
 * switches.
 */
using Custom.Fiscal.RUSProtocolAPI.Enums;
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIGetCommunicationConfigurationResponse : APIBaseResponse
    {
        public APIGetCommunicationConfigurationResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only the error code and description, and null yields the generic error. Each enum
        /// property holds the value 0 until set.
        /// </summary>
        public APIGetCommunicationConfigurationResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public ProtocolEnum Protocol
        {
            get;
            set;
        }

        public Int32 Baudrate
        {
            get;
            set;
        }

        public Int32 BitNumber
        {
            get;
            set;
        }

        /// <summary>
        /// TXFooter, TXEcho and DisplayLine are false whenever the caller leaves them unassigned.
        /// </summary>
        public Boolean TXFooter
        {
            get;
            set;
        }

        public Boolean TXEcho
        {
            get;
            set;
        }

        public HandshakeEnum Handshake
        {
            get;
            set;
        }

        public Boolean DisplayLine
        {
            get;
            set;
        }

        public PCChannelTypeEnum PCChannel
        {
            get;
            set;
        }

        public PaperMissingEnum PaperMissing
        {
            get;
            set;
        }             
    }
}
