using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// DW response from server
    /// </summary>
    public class APIDWResponse : APIBaseResponse
    {
        #region Public properties

        /// <summary>
        /// ThroughDocumentNumber
        /// </summary>
        public int ThroughDocumentNumber { get; set; }

        /// <summary>
        /// CashInDrawer
        /// </summary>
        public Int64 CashInDrawer { get; set; }

        #endregion Public properties

        #region CTOR

        /// <summary>
        /// CTOR with error code value
        /// </summary>
        /// <param name="errorCodeValue">Error code value</param>
        public APIDWResponse(int errorCodeValue)
            : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only ErrorCode and ErrorDescription. A null baseResponse gives code 99 and an
        /// empty description. OperatorCode stays -1, and ThroughDocumentNumber and CashInDrawer
        /// stay 0.
        /// </summary>
        public APIDWResponse(APIBaseResponse baseResponse)
            : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = (baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode);
            this.ErrorDescription = (baseResponse == null ? string.Empty : baseResponse.ErrorDescription);
        }
        #endregion CTOR
    }
}
