/*
 * Holds the remote-server settings read from the device and decodes its packed configuration words
 * into named boolean flags. The raw values sit in settable properties such as
 * EventBitConfiguration, InternalEventBitConfiguration, ACLConfiguration and LogConfiguration.
 * Each flag property is read-only and works out its answer on every read by passing one of these
 * words and a fixed bit position to GetBit or GetLongBit. Because nothing is cached, assigning a
 * new word changes its flags at once, and an instance built only from an error code reports every
 * flag as false, since each word defaults to zero.
 */
using Custom.Fiscal.RUSProtocolAPI.Enums;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public  class APIRemoteServerSettingsResponse : APIBaseResponse
    {
        public APIRemoteServerSettingsResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        /// <summary>
        /// Copies only the error code and description; every configuration word stays zero, so each
        /// decoded flag reads false after a failure.
        /// </summary>
        public APIRemoteServerSettingsResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }
        
        /// <summary>
        /// Channel, time zone and operation mode are kept as enums, and their numeric mapping is
        /// defined in the Enums namespace, not here.
        /// </summary>
        public ServerChannelEnum ServerChannel { get; set; }

        public ServerTimeZoneEnum ServerTimeZone { get; set; }

        public ServerOperationEnum ServerOperation { get; set; }

        /// <summary>
        /// ServerAddress, Group, UserName and UserPassword are plain strings that stay null until
        /// assigned.
        /// </summary>
        public string ServerAddress { get; set; }

        /// <summary>
        /// A long, unlike the other configuration words, so its flags go through GetLongBit; only
        /// bits 0 to 5 are exposed as properties.
        /// </summary>
        public long EventBitConfiguration { get; set; }

        /// <summary>
        /// Bits 0 to 17 of this word are exposed through the FM*, BattLow, CutterError, PaperEnd,
        /// PaperNearEnd, PaperJam and CoverOpen properties below.
        /// </summary>
        public uint InternalEventBitConfiguration { get; set; }

        /// <summary>
        /// Bits 0 to 5 of this word drive the ACL* properties.
        /// </summary>
        public uint ACLConfiguration  { get; set; }


        /// <summary>
        /// Only bits 0 to 3 are decoded, into LogErrors, LogAll, LogJson and LogPrint.
        /// </summary>
        public uint LogConfiguration { get; set; }

        /// <summary>
        /// No flag properties decode this word, so callers read the raw value.
        /// </summary>
        public uint OperationConfiguration { get; set; }

        public string Group { get; set; }

        /// <summary>
        /// The ACT and file timeouts and attempt counts are stored as given, with no range check
        /// here.
        /// </summary>
        public int ACTTimeout { get; set; }

        public int ACTAttempts { get; set; }

        public int FileTimeout { get; set; }

        public int FileAttempts { get; set; }

        public string UserName { get; set; }

        public string UserPassword { get; set; }

        /// <summary>
        /// A long with no unit conversion in this class.
        /// </summary>
        public long TimeEventPeriod { get; set; }

        /// <summary>
        /// The suffix in each flag name is the bit it reads; for example, EventBitConfiguration = 5
        /// (binary 101) gives DailyZ_b0 true, PowerOn_b1 false and Registration_b2 true.
        /// </summary>
        public bool DailyZ_b0
        {
            get
            {
                return GetLongBit(EventBitConfiguration, 0);
            }
        }
        public bool PowerOn_b1
        {
            get
            {
                return GetLongBit(EventBitConfiguration, 1);
            }
        }
        public bool Registration_b2
        {
            get
            {
                return GetLongBit(EventBitConfiguration, 2);
            }
        }
        public bool Time_b3
        {
            get
            {
                return GetLongBit(EventBitConfiguration, 3);
            }
        }
        public bool FMClose_b4
        {
            get
            {
                return GetLongBit(EventBitConfiguration, 4);
            }
        }
        public bool DayOpen_b5
        {
            get
            {
                return GetLongBit(EventBitConfiguration, 5);
            }
        }
        /// <summary>
        /// Numbering restarts at 0 because these flags read InternalEventBitConfiguration, so
        /// FMDisconnected_b0 and DailyZ_b0 are independent of each other.
        /// </summary>
        public bool FMDisconnected_b0
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 0);
            }
        }
        public bool FM3Days_b1
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 1);
            }
        }
        public bool FM30Days_b2
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 2);
            }
        }
        public bool FM99_b3
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 3);
            }
        }
        public bool FMOFDTimeout_b4
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 4);
            }
        }
        public bool FMCritical_b5
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 5);
            }
        }
        public bool FMLogicalError_b6
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 6);
            }
        }
        public bool FMSettingsReq_b7
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 7);
            }
        }
        public bool FMOFDCanceled_b8
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 8);
            }
        }
        public bool FMMessageInfo_b9
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 9);
            }
        }
        public bool FMFFDVersionUpdReq_b10
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 10);
            }
        }
        public bool FMAuthVerification_b11
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 11);
            }
        }
        public bool BattLow_b12
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 12);
            }
        }
        public bool CutterError_b13
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 13);
            }
        }
        public bool PaperEnd_b14
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 14);
            }
        }
        public bool PaperNearEnd_b15
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 15);
            }
        }
        public bool PaperJam_b16
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 16);
            }
        }
        /// <summary>
        /// The highest internal bit decoded; InternalEventBitConfiguration = 131072 (only bit 17
        /// set) makes CoverOpen_b17 true and every other internal flag false.
        /// </summary>
        public bool CoverOpen_b17
        {
            get
            {
                return GetBit(InternalEventBitConfiguration, 17);
            }
        }
        /// <summary>
        /// ACL flags read ACLConfiguration, numbered from 0 again; ACLConfiguration = 9 (binary
        /// 1001) gives ACLStatus_b0 and ACLExe1_b3 true and the others false.
        /// </summary>
        public bool ACLStatus_b0
        {
            get
            {
                return GetBit(ACLConfiguration, 0);
            }
        }
        public bool ACLFile_b1
        {
            get
            {
                return GetBit(ACLConfiguration, 1);
            }
        }
        public bool ACLSettings_b2
        {
            get
            {
                return GetBit(ACLConfiguration, 2);
            }
        }
        public bool ACLExe1_b3
        {
            get
            {
                return GetBit(ACLConfiguration, 3);
            }
        }
        public bool ACLExe2_b4
        {
            get
            {
                return GetBit(ACLConfiguration, 4);
            }
        }
        public bool ACLExe3_b5
        {
            get
            {
                return GetBit(ACLConfiguration, 5);
            }
        }
        /// <summary>
        /// Log flags have no _bN suffix but follow the same scheme: LogErrors reads bit 0 of
        /// LogConfiguration, up to LogPrint at bit 3.
        /// </summary>
        public bool LogErrors
        {
            get
            {
                return GetBit(LogConfiguration, 0);
            }
        }
        public bool LogAll
        {
            get
            {
                return GetBit(LogConfiguration, 1);
            }
        }
        public bool LogJson
        {
            get
            {
                return GetBit(LogConfiguration, 2);
            }
        }
        public bool LogPrint
        {
            get
            {
                return GetBit(LogConfiguration, 3);
            }
        }

        /// <summary>
        /// Tests one bit of a 32-bit unsigned word by mapping the position to its power of two and
        /// returning true when value &amp; checker equals checker. Example: value 6 (binary 110) at
        /// position 1 gives checker 2, and 6 &amp; 2 = 2, so the result is true; at position 0 it
        /// gives checker 1, and 6 &amp; 1 = 0, so false.
        /// </summary>
        private bool GetBit(uint value, int bitPosition)
        {
            uint checker = 0;
            // Only positions 0 to 30 have a case, and every caller in this class passes a constant
            // from 0 to 17.
            switch (bitPosition)
            {
                case 0:
                    checker = 1;
                    break;
                case 1:
                    checker = 2;
                    break;
                case 2:
                    checker = 4;
                    break;
                case 3:
                    checker = 8;
                    break;
                case 4:
                    checker = 16;
                    break;
                case 5:
                    checker = 32;
                    break;
                case 6:
                    checker = 64;
                    break;
                case 7:
                    checker = 128;
                    break;
                case 8:
                    checker = 256;
                    break;
                case 9:
                    checker = 512;
                    break;
                case 10:
                    checker = 1024;
                    break;
                case 11:
                    checker = 2048;
                    break;
                case 12:
                    checker = 4096;
                    break;
                case 13:
                    checker = 8192;
                    break;
                case 14:
                    checker = 16384;
                    break;
                case 15:
                    checker = 32768;
                    break;
                case 16:
                    checker = 65536;
                    break;
                case 17:
                    checker = 131072;
                    break;
                case 18:
                    checker = 262144;
                    break;
                case 19:
                    checker = 524288;
                    break;
                case 20:
                    checker = 1048576;
                    break;
                case 21:
                    checker = 2097152;
                    break;
                case 22:
                    checker = 4194304;
                    break;
                case 23:
                    checker = 8388608;
                    break;
                case 24:
                    checker = 16777216;
                    break;
                case 25:
                    checker = 33554432;
                    break;
                case 26:
                    checker = 67108864;
                    break;
                case 27:
                    checker = 134217728;
                    break;
                case 28:
                    checker = 268435456;
                    break;
                case 29:
                    checker = 536870912;
                    break;
                case 30:
                    checker = 1073741824;
                    break;
            }
            // Since checker has exactly one bit set, comparing the masked value with checker gives
            // the same answer as comparing it with zero.
            if ((value & checker) == checker)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Performs the same single-bit test as GetBit on a signed 64-bit word and is called only
        /// for EventBitConfiguration. Its cases stop at position 30, so bits 31 to 63 cannot be
        /// tested through it; the flags here use positions 0 to 5.
        /// </summary>
        private bool GetLongBit(long value, int bitPosition)
        {
            long checker = 0;
            switch (bitPosition)
            {
                case 0:
                    checker = 1;
                    break;
                case 1:
                    checker = 2;
                    break;
                case 2:
                    checker = 4;
                    break;
                case 3:
                    checker = 8;
                    break;
                case 4:
                    checker = 16;
                    break;
                case 5:
                    checker = 32;
                    break;
                case 6:
                    checker = 64;
                    break;
                case 7:
                    checker = 128;
                    break;
                case 8:
                    checker = 256;
                    break;
                case 9:
                    checker = 512;
                    break;
                case 10:
                    checker = 1024;
                    break;
                case 11:
                    checker = 2048;
                    break;
                case 12:
                    checker = 4096;
                    break;
                case 13:
                    checker = 8192;
                    break;
                case 14:
                    checker = 16384;
                    break;
                case 15:
                    checker = 32768;
                    break;
                case 16:
                    checker = 65536;
                    break;
                case 17:
                    checker = 131072;
                    break;
                case 18:
                    checker = 262144;
                    break;
                case 19:
                    checker = 524288;
                    break;
                case 20:
                    checker = 1048576;
                    break;
                case 21:
                    checker = 2097152;
                    break;
                case 22:
                    checker = 4194304;
                    break;
                case 23:
                    checker = 8388608;
                    break;
                case 24:
                    checker = 16777216;
                    break;
                case 25:
                    checker = 33554432;
                    break;
                case 26:
                    checker = 67108864;
                    break;
                case 27:
                    checker = 134217728;
                    break;
                case 28:
                    checker = 268435456;
                    break;
                case 29:
                    checker = 536870912;
                    break;
                case 30:
                    checker = 1073741824;
                    break;
            }
            // Example: EventBitConfiguration = 48 (binary 110000) makes FMClose_b4 and DayOpen_b5
            // true, since 48 & 16 = 16 and 48 & 32 = 32.
            if ((value & checker) == checker)
            {
                return true;
            }
            return false;
        }
    }
}
