/*
 * Flattens the printer's status into independent booleans for the cover, paper, cutter, cash
 * drawer, day and firmware-update conditions, plus the CMOS battery voltage as a decimal.
 */
namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APIPrinterStatusResponse : APIBaseResponse
    {
        public APIPrinterStatusResponse(int errorCodeValue) : base(errorCodeValue)
        {

        }

        /// <summary>
        /// This constructor sets no flag, so after a failure every flag reads false, which would
        /// look like no paper and a closed day; check ErrorCode first.
        /// </summary>
        public APIPrinterStatusResponse(APIBaseResponse baseResponse) : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode;
            this.ErrorDescription = baseResponse == null ? string.Empty : baseResponse.ErrorDescription;            
        }
        
        /// <summary>
        /// Each flag is assigned on its own, and nothing here makes related flags such as
        /// PrinterIdle and Printing exclude each other.
        /// </summary>
        public bool CoverOpen { get; set; }
        public bool PaperPresent { get; set; }
        public bool PaperNearEnd { get; set; }
        public bool CutterError { get; set; }
        public bool VirtualPaperNearEnd { get; set; }
        public bool EmitterMotor_VKP80 { get; set; }
        public bool CashDrawerOpenStatus { get; set; }
        public bool DayOpen { get; set; }
        public bool DateNotSet { get; set; }
        public bool ResetNeeded { get; set; }
        public bool HWInitJumperOn { get; set; }
        public bool Serialized { get; set; }
        public bool PrinterIdle { get; set; }
        public bool Printing { get; set; }
        public bool PrinterError { get; set; }
        public bool FWUpdateWaiting { get; set; }
        public bool UpdDeviceJSONReady { get; set; }
        public bool UpdActionJSONReady { get; set; }
        public bool PaperJam { get; set; }
        public bool TicketOut { get; set; }
        /// <summary>
        /// Keeps the voltage exactly as assigned; its unit and scaling come from the code that
        /// fills it.
        /// </summary>
        public decimal CMOSBatteryVoltage { get; set; }
    }
}
