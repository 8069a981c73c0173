using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// Check closing response from server
    /// </summary>
    public class APICheckClosingResponse : APIBaseResponse
    {
        #region Public properties

        /// <summary>
        /// Change amount
        /// </summary>
        public Int64 ChangeAmount { get; set; }

        /// <summary>
        /// Session number
        /// </summary>
        public int SessionNumber { get; set; }

        /// <summary>
        /// Check number
        /// </summary>
        public int CheckNumber { get; set; }

        /// <summary>
        /// Document number
        /// </summary>
        public int DocumentNumber { get; set; }
        
        /// <summary>
        /// Fiscal signature
        /// </summary>
        public Int64 FiscalSignature { get; set; }

        /// <summary>
        /// Cashier name
        /// </summary>
        public string CashierName { get; set; }

        /// <summary>
        /// QR code
        /// </summary>
        public string QRcode { get; set; }

        #endregion Public properties

        #region CTOR

        /// <summary>
        /// CTOR with error code value
        /// </summary>
        /// <param name="errorCodeValue">Error code value</param>
        public APICheckClosingResponse(int errorCodeValue)
            : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only ErrorCode and ErrorDescription from baseResponse. A null baseResponse gives
        /// code 99 and an empty description. OperatorCode stays -1, the numeric fields stay 0, and
        /// CashierName and QRcode stay null.
        /// </summary>
        public APICheckClosingResponse(APIBaseResponse baseResponse)
            : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = (baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode);
            this.ErrorDescription = (baseResponse == null ? string.Empty : baseResponse.ErrorDescription);
        }
        #endregion CTOR
    }
}
