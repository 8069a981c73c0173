/*
 * Holds device identification and capability data: the model, firmware version and its MD5 string,
 * serial number, state and current fiscal storage. It also holds the registration protocol version
 * as FFDVersionEnum, limits on icon count and size, and lifetime counters for power-on, cuts and
 * printed paper.
 */
using System;
using Custom.Fiscal.RUSProtocolAPI.Enums;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIPrinterInfoResponse : APIBaseResponse
    {
        public APIPrinterInfoResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        public APIPrinterInfoResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;
        }

        public string Model { get; set; }
        public string Version { get; set; }
        public string VersionMD5 { get; set; }
        public string SerialNumber { get; set; }
        
        public int State { get; set; }
        public string ActualFM { get; set; }
        /// <summary>
        /// On an unset instance this holds the enum value whose underlying number is zero, which
        /// need not be a named member.
        /// </summary>
        public FFDVersionEnum RegistrationProtocolVersion { get; set; }
        public string ECRVersion { get; set; }
        public int IconCount { get; set; }
        public int PrinterDot { get; set; }
        public int IconWidthMaxValue { get; set; }
        public int IconHeigthMaxValue { get; set; }
        public int IconKbMaxValue { get; set; }
        public long PowerOnCounter { get; set; }
        public long CutCounter { get; set; }
        public long PrintedPapaer { get; set; }
        public int NumberOfOperators { get; set; }
    }
}
