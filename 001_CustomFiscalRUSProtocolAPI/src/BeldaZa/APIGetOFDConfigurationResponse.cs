/*
 * Holds the addresses, ports and timeouts of the FDO, OISM and Web3 endpoints, plus an
 * FDOChannelEnum, three timers and a packed UInt32 of flags. The caller fills OFDBitConfiguration.
 * Ten read-only Boolean properties each test one of its bits, 0 through 9, through the private
 * GetBit, and they are recomputed on every read. The code states no unit for the timeouts or
 * timers.
 */
using Custom.Fiscal.RUSProtocolAPI.Enums;
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIGetOFDConfigurationResponse : APIBaseResponse
    {
        public APIGetOFDConfigurationResponse(int errorCodeValue) : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only the error code and description from baseResponse, and null yields the
        /// generic error. Every other field keeps its default: null strings, zero numbers and enum
        /// value 0.
        /// </summary>
        public APIGetOFDConfigurationResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            ErrorDescription = baseResponse == null ? String.Empty : baseResponse.ErrorDescription;
        }

        public String FDOWebSiteUrl
        {
            get;
            set;
        }

        /// <summary>
        /// The ports are UInt16, so only 0 to 65535 can be stored.
        /// </summary>
        public UInt16 FDOWebSitePort
        {
            get;
            set;
        }

        public String OISMWebSiteUlr
        {
            get;
            set;
        }

        public UInt16 OISMWebSitePort
        {
            get;
            set;
        }

        public Int32 OISMWebSiteTimeout1
        {
            get;
            set;
        }

        public Int32 OISMWebSiteTimeout2
        {
            get;
            set;
        }

        public String Web3SiteUlr
        {
            get;
            set;
        }

        public UInt16 Web3SitePort
        {
            get;
            set;
        }

        public Int32 Web3SiteTimeout1
        {
            get;
            set;
        }

        public Int32 Web3SiteTimeout2
        {
            get;
            set;
        }

        public FDOChannelEnum FDOChannel
        {
            get;
            set;
        }

        /// <summary>
        /// Packed flags: bit 0 is TxOnDayClose, bit 1 TxIfAnyTimer, bit 2 PrintReport, bits 3 to 8
        /// newDocSubcause1 to newDocSubcause6, and bit 9 newDocSubcauseOther. For example, 0x0205
        /// sets bits 0, 2 and 9.
        /// </summary>
        public UInt32 OFDBitConfiguration
        { get; set; }

        public Int32 TimerFN
        {
            get;
            set;
        }

        public Int32 TimerC
        {
            get;
            set;
        }

        public Int32 TimerACK
        {
            get;
            set;
        }

        /// <summary>
        /// Read from OFDBitConfiguration each time, so reassigning that word changes all ten flags
        /// at once.
        /// </summary>
        public Boolean TxOnDayClose
        {
            get
            {
                return GetBit(OFDBitConfiguration, 0);
            }
        }

        public Boolean TxIfAnyTimer
        {
            get
            {
                return GetBit(OFDBitConfiguration, 1);
            }
        }

        public Boolean PrintReport
        {
            get
            {
                return GetBit(OFDBitConfiguration, 2);
            }
        }

        /// <summary>
        /// Bits 3 to 8 map in order to newDocSubcause1 through newDocSubcause6. For example,
        /// 0x00000010 makes only newDocSubcause2 true.
        /// </summary>
        public Boolean newDocSubcause1
        {
            get
            {
                return GetBit(OFDBitConfiguration, 3);
            }
        }

        public Boolean newDocSubcause2
        {
            get
            {
                return GetBit(OFDBitConfiguration, 4);
            }
        }

        public Boolean newDocSubcause3
        {
            get
            {
                return GetBit(OFDBitConfiguration, 5);
            }
        }

        public Boolean newDocSubcause4
        {
            get
            {
                return GetBit(OFDBitConfiguration, 6);
            }
        }

        public Boolean newDocSubcause5
        {
            get
            {
                return GetBit(OFDBitConfiguration, 7);
            }
        }

        public Boolean newDocSubcause6
        {
            get
            {
                return GetBit(OFDBitConfiguration, 8);
            }
        }

        /// <summary>
        /// Bit 9, so it is true for 0x00000200.
        /// </summary>
        public Boolean newDocSubcauseOther
        {
            get
            {
                return GetBit(OFDBitConfiguration, 9);
            }
        }


        #region Private Method
        /// <summary>
        /// This copy maps only positions 0 to 21 to a mask. For other positions the selector stays
        /// 0, and since value &amp; 0 equals 0, the method returns true. The getters here pass only
        /// 0 to 9.
        /// </summary>
        private Boolean GetBit(UInt32 value, Int32 bitPosition)
        {
            UInt32 selector = 0;
            switch (bitPosition)
            {
                case 0: selector = 0x00000001; break;
                case 1: selector = 0x00000002; break;
                case 2: selector = 0x00000004; break;
                case 3: selector = 0x00000008; break;
                case 4: selector = 0x00000010; break;
                case 5: selector = 0x00000020; break;
                case 6: selector = 0x00000040; break;
                case 7: selector = 0x00000080; break;
                case 8: selector = 0x00000100; break;
                case 9: selector = 0x00000200; break;
                case 10: selector = 0x00000400; break;
                case 11: selector = 0x00000800; break;
                case 12: selector = 0x00001000; break;
                case 13: selector = 0x00002000; break;
                case 14: selector = 0x00004000; break;
                case 15: selector = 0x00008000; break;
                case 16: selector = 0x00010000; break;
                case 17: selector = 0x00020000; break;
                case 18: selector = 0x00040000; break;
                case 19: selector = 0x00080000; break;
                case 20: selector = 0x00100000; break;
                case 21: selector = 0x00200000; break;
            }

            // Comparing against selector rather than testing for nonzero gives the same answer for
            // a single-bit mask.
            if ((value & selector) == selector)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
