/*
 * Central store of the fiscal device protocol's constants: framing bytes, printable control
 * characters, device error codes, parameter family identifiers, table row counts and field length
 * limits. DecodeCodeError turns a numeric error string into localized text through Re6Cache. The
 * static fields at the bottom are set once, at type initialization, from the host's appSettings
 * and from an APIConfiguration loaded for this library's DLL. They run in textual order, so
 * APIConfiguration exists before LogLevel reads it and CONFIGURATOR_BASE_PATH exists before
 * CONFIGURATOR_TEMP_PATH is built from it. The const members are compiled into the code that uses
 * them, so changing one means rebuilding that code.
 */
using System;
using System.Configuration;
using Custom.Fiscal.RUSProtocolAPI.Multilang;
using System.IO;
using Custom.Fiscal.RUSProtocolAPI.AppConfig;
using System.Reflection;

namespace Custom.Fiscal.RUSProtocolAPI
{
    public static class GlobalConst
    {
        //Constants
        #region Communication protocol bytes

        public const byte NULL = 0x00;
        public const byte SOH = 0x01;
        public const byte STX = 0x02;
        public const byte ETX = 0x03;
        public const byte EOT = 0x04;
        public const byte ENQ = 0x05;
        public const byte ACK = 0x06;
        public const byte DC1 = 0x11;
        public const byte DC2 = 0x12;       // MEDAS
        public const byte NACK = 0x15;
        public const byte DLE = 0x16;
        public const byte CR = 0x0D;
        public const byte LF = 0x0A;
        public const byte GS = 0x1D;
        public const byte RS = 0x1E;       // MEDAS ‘end of text’ (один байт)
        public const byte US = 0x1F;

        #endregion

        #region Communication control characters

        /// <summary>
        /// Printable ASCII characters held as char, for example CMIN is '&lt;', CMAX is '&gt;',
        /// CPERC is '%', CPIPE is '|' and CTLD is '~'.
        /// </summary>
        public const char CMIN = (char)0x3C;
        public const char CMAX = (char)0x3E;
        public const char CPERC = (char)0x25;
        public const char CSPACE = (char)0x20;
        public const char CPLUS = (char)0x2b;
        public const char CMINUS = (char)0x2D;
        public const char CDOT = (char)0x2E;
        public const char CPIPE = (char)0x7C;
        public const char CTLD = (char)0x7E;
        public const char CQMARK = (char)0x3F;   //test command (only for debug purpose)

        /// <summary>
        /// RX_HEADER and RX_HEADER_E have the same values as DC1 and DC2, and RX_FOOTER has the
        /// same value as US, so a byte that matches one of these names also matches the other.
        /// </summary>
        public const byte RX_HEADER = 0x11;
        public const byte RX_FOOTER = 0x1F;
        public const byte RX_HEADER_E = 0x12;

        public const int SVELTA_ROW_MAX_LENGTH = 20;
        public const bool REMINRER_ENABLED = true;

        #endregion

        #region Fiscal Device Error Codes

        /// <summary>
        /// DecodeCodeError gives its own message only to codes 0 through 4. Every other code,
        /// including E_CONNECTION_ERROR and E_GENERIC_ERROR, gets the generic text.
        /// </summary>
        public const int E_SUCCESS = 0x00;
        public const int E_OPERATOR_ERROR = 0x01;
        public const int E_INVALID_PARAM = 0x02;
        public const int E_INVALID_VALUE = 0x03;
        public const int E_PROTOCOL_ERROR = 0x04;
        
        public const int E_CONNECTION_ERROR = 0x05;
        public const int E_SVELTA_ERROR_1 = 0x0b;
        public const int E_SVELTA_ERROR_2 = 0x0C;
        /// <summary>
        /// The device's answer to a parameter family it does not support; no other code uses 0x0A.
        /// </summary>
        public const int E_UNSUPPORTED_COMMAND = 0x0A;
        public const int E_DATA_END_ERROR = 0x968;

        /// <summary>
        /// Written in decimal (99), unlike the hex codes above. It has no case of its own in
        /// DecodeCodeError and so ends up with the generic message it starts from.
        /// </summary>
        public const int E_GENERIC_ERROR = 99;

        #endregion

        #region Families Constants

        /// <summary>
        /// Family identifiers run well past 0xFF (up to the 0x27xx range further down), which is
        /// why they are int rather than byte.
        /// </summary>
        public const int FAMILY_VAT_TABLE = 0x10;                           //vat tables
        public const int FAMILY_PRN_PARAMS = 0x12;                          //print params
        public const int FAMILY_PRN_PARAMS_017 = 0x11;                          //print params Promo Rev. 0.17
        public const int FAMILY_GENERAL_CONFIG = 0x13;                      //general config
        public const int FAMILY_TICKET_CONFIG = 0x14;                       //ticket config
        public const int FAMILY_HEADER = 0x15;					            //header set
        public const int FAMILY_HEADER_V2 = 0x399;                          //header set
        public const int FAMILY_FOOTER = 0x17;						        //footer set
        public const int FAMILY_FOOTER_V2 = 0x39b;                          //footer set
        public const int FAMILY_OFD_PARAMS = 0x1E;                          //params for OFD module
        public const int FAMILY_USB_PARAMS = 0x287;                         //usb params
        public const int FAMILY_COMM_PARAMS = 0x38e;						//communication params
        public const int FAMILY_ETH_PARAMS = 0x38f;                         //ethernet params
        public const int FAMILY_WIFI_PARAMS = 0x390;                        //wifi params
        public const int FAMILY_ECR_INFO = 0x2bd;					        //ecr hw/sw info
        public const int FAMILY_ECR_INFO_709 = 0x2c5;					        //ecr hw/sw info
        public const int FAMILY_FM_INFO = 0x30f;                            //FM free space available
        public const int FAMILY_REPORT_BY_NUMBER = 0x310;                   //report by number and date
        public const int FAMILY_OFD_CONFIRMATION = 0x313;                   //reset ofd confirmation
        public const int FAMILY_TABLE_DEPARTMENT = 0x78;            		//department names
        public const int FAMILY_TABLE_OPERATOR = 0x140;				        //operator names
        public const int FAMILY_TABLE_PAYMENT = 0x208;				        //payment names
        public const int FAMILY_TABLE_PAYMENT_521 = 0x209;                  //payment names new family
        public const int FAMILY_TABLE_REGISTRATION = 0x2b2;  	            //registration data
        public const int FAMILY_FONT_SETTINGS = 0x2a0;		                //font settings
        public const int FAMILY_RTC_PARAMS = 0x59;				            //RTC params
        public const int FAMILY_ETH_LOCATOR = 0x3ab;                        //Ethernet Locator Params
        public const int FAMILY_TABLE_REMOTE_SERVER_ACCES = 0x24;           //table_23
        public const int FAMILY_TABLE_TIME_ZONE_UTC = 0x25;                 //table_24
        public const int FAMILY_TABLE_TIME_ZONE_TAG = 0x26;                 //table_25

        public const int FAMILY_EJECTOR_CONFIG = 0x29f;		                //cash drawer config
        public const int FAMILY_TABLE_EJECTOR_673 = 0x2A1;                  //cash drawer tables


        // Communication params
        public const int FAMILY_RS232_BR = 0x2711;
        public const int FAMILY_RS232_DATA_LENGTH = 0x2712;
        public const int FAMILY_RS232_PARITY = 0x2713;
        public const int FAMILY_RS232_HANDSHAKING = 0x2714;
        public const int FAMILY_RS232_BUSY_CONDITION = 0x2715;

        //USB params
        public const int FAMILY_USB_ADDRESS_NUMBER = 0x2716;
        public const int FAMILY_USB_CLASS = 0x2718;

        //Ethernet params
        public const int FAMILY_DHCP_CLIENT = 0x271A;
        public const int FAMILY_IP_ADDRESS = 0x271B;
        public const int FAMILY_IP_MASK = 0x271C;
        public const int FAMILY_IP_GATEWAY = 0x271D;
        public const int FAMILY_IP_PORT = 0x271E;
        public const int FAMILY_MAC = 0x271F;
        public const int FAMILY_RFID_BR = 0x2727;
        public const int FAMILY_DNS1 = 0x273B;
        public const int FAMILY_DNS2 = 0x273C;
        public const int FAMILY_PRINTER_NAME = 0x273D;

        public const int FAMILY_PRINT_MODE = 0x2781;
        public const int FAMILY_CHAR_INCH = 0x2782;
        public const int FAMILY_SPEED_QUALITY = 0x2783;
        public const int FAMILY_AUTOFEED = 0x2786;
        public const int FAMILY_PAPER_WIDTH = 0x2787;
        public const int FAMILY_PAPER_THRESHOLD = 0x2788;
        public const int FAMILY_PRINTHEAD_TEST_POWERON = 0x278C;
        public const int FAMILY_TICKET_MANAGEMENT = 0x27AC;
        public const int FAMILY_CUTTER = 0x27C6;
        public const int FAMILY_EXTERNAL_KEYS = 0x27CC;
        public const int FAMILY_PRINT_DENSITY = 0x27D8;
        public const int FAMILY_NOTCH_BM_POSITION = 0x27D9;
        public const int FAMILY_NOTCH_BM_THRESHOLD = 0x27E0;

        // Bug-fix 17/07/2018: Aggiunta una nuova configurazione per forzare il blocco della stampa nel caso la carta risulti tagliata.
        public const int FAMILY_TICKET_LOCKING = 0x27E7;

        // Bug-fix 02/08/2018
        public const int FAMILY_NOTCH_BM_MIN_WIDTH = 0x27F6;

        #endregion

        #region MISC Constants

        // table row count constants
        public const int VAT_TABLE_ROW_COUNT = 8;
        public const int HEADER_TABLE_ROW_COUNT = 9;
        public const int FOOTER_TABLE_ROW_COUNT = 9;
        public const int DEPARTMENT_TABLE_ROW_COUNT = 16;
        public const int OPERATOR_TABLE_ROW_COUNT = 30;
        public const int PAYMENT_TABLE_ROW_COUNT = 7;
        public const int EJECTOR_TABLE_ROW_COUNT = 5;

        // table row length constants
        public const int MAX_REC_ITEMDESCRIPTION_LENGTH = 128;
        public const int MAX_HEADER_LENGTH = 44;
        public const int MAX_HEADER_V2_LENGTH = 100;
        public const int MAX_OFD_LENGTH = 255;
        public const int MAX_ICON_NUMBER = 25;
        public const int MAX_URL_LENGTH = 128;
        public const int MAX_LENGTH_256 = 256;
        public const int MAX_LENGTH_128 = 128;
        public const int MAX_LENGTH_64 = 64;
        public const int MAX_LENGTH_40 = 40;
        public const int MAX_LENGTH_32 = 32;
        public const int MAX_LENGTH_16 = 16;
        public const int MAX_LENGTH_14 = 14;


        // constant strings
        public const string FILE_NAME = "NOR:BICO{0}.BMP";

        //Error Detail getter
        public static string DecodeCodeError(string errorCode)
        {
            // The generic message is loaded first. It is kept whenever the string fails to parse
            // or parses to a code with no case below, so null, "abc" and "7" all return it.
            string error = Re6Cache.Current.GetTextElement("E_GENERIC_ERROR"); //generic error
            int err = GlobalConst.E_GENERIC_ERROR;

            // Int32.TryParse reads plain decimal only: "3" yields the E_INVALID_VALUE text, but
            // "0x03" does not parse and yields the generic one.
            if (Int32.TryParse(errorCode, out err))
            {
                switch (err)
                {
                    case GlobalConst.E_SUCCESS: error = Re6Cache.Current.GetTextElement("E_SUCCESS"); break;
                    case GlobalConst.E_OPERATOR_ERROR: error = Re6Cache.Current.GetTextElement("E_OPERATOR_ERROR"); break;
                    case GlobalConst.E_INVALID_PARAM: error = Re6Cache.Current.GetTextElement("E_INVALID_PARAM"); break;
                    case GlobalConst.E_INVALID_VALUE: error = Re6Cache.Current.GetTextElement("E_INVALID_VALUE"); break;
                    case GlobalConst.E_PROTOCOL_ERROR: error = Re6Cache.Current.GetTextElement("E_PROTOCOL_ERROR"); break;
                    default: break;
                };
            }
            return error;
        }

        #endregion 

        /// <summary>
        /// Loaded for Custom.Fiscal.RUSProtocolAPI.dll in the folder of the executing assembly.
        /// GetDirectoryName returns the folder without a trailing backslash, hence the separator
        /// added in between.
        /// </summary>
        public static APIConfiguration APIConfiguration = new APIConfiguration(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + "Custom.Fiscal.RUSProtocolAPI.dll");

        /// <summary>
        /// Each timeout falls back to its default (3000, 35000, 30000 or 8000) when the appSettings
        /// key is missing or empty. A non-numeric value makes int.Parse throw during type
        /// initialization, which surfaces as a TypeInitializationException on the first use of
        /// GlobalConst.
        /// </summary>
        public static int ReadingBeldaZaTimeoutNACK = string.IsNullOrEmpty(ConfigurationManager.AppSettings["ReadingBeldaZaTimeoutNACK"]) ? 3000 : int.Parse(ConfigurationManager.AppSettings["ReadingBeldaZaTimeoutNACK"]);
        public static int ReadingBeldaZaTimeout = string.IsNullOrEmpty(ConfigurationManager.AppSettings["ReadingBeldaZaTimeout"]) ? 35000 : int.Parse(ConfigurationManager.AppSettings["ReadingBeldaZaTimeout"]);
        public static int ReadingBeldaZaSveltaTimeout = string.IsNullOrEmpty(ConfigurationManager.AppSettings["ReadingBeldaZaSveltaTimeout"]) ? 30000 : int.Parse(ConfigurationManager.AppSettings["ReadingBeldaZaSveltaTimeout"]);
        public static int ENQReadingTimeout = string.IsNullOrEmpty(ConfigurationManager.AppSettings["ENQReadingTimeout"]) ? 8000 : int.Parse(ConfigurationManager.AppSettings["ENQReadingTimeout"]);
        /// <summary>
        /// Unlike the timeouts, LogLevel is read through APIConfiguration rather than
        /// ConfigurationManager.AppSettings. It relies on APIConfiguration being assigned above it.
        /// </summary>
        public static string LogLevel = string.IsNullOrEmpty(APIConfiguration.GetAppSetting("LogLevel")) ? "Medium " : APIConfiguration.GetAppSetting("LogLevel");    //Log levels: Medium - High
        /// <summary>
        /// Both paths end in a backslash so a file name can be appended directly: an assembly in
        /// C:\App gives C:\App\Log\ and C:\App\Log\TEMP\.
        /// </summary>
        public static string CONFIGURATOR_BASE_PATH = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + "Log" + @"\";
        public static string CONFIGURATOR_TEMP_PATH = string.Format(@"{0}TEMP\", CONFIGURATOR_BASE_PATH);
    }
}
