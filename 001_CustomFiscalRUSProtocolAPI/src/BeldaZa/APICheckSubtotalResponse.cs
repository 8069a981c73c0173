using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// Check subtotal response from server
    /// </summary>
    public class APICheckSubtotalResponse : APIBaseResponse
    {
        #region Public properties

        /// <summary>
        /// Subtotal amount
        /// </summary>
        public Int64 SubtotalAmount { get; set; }

        /// <summary>
        /// Session number
        /// </summary>
        public int SessionNumber { get; set; }

        /// <summary>
        /// Document number
        /// </summary>
        public int DocumentNumber { get; set; }

        #endregion Public properties

        #region CTOR

        /// <summary>
        /// CTOR with error code value
        /// </summary>
        /// <param name="errorCodeValue">Error code value</param>
        public APICheckSubtotalResponse(int errorCodeValue)
            : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only ErrorCode and ErrorDescription. A null baseResponse gives code 99 and an
        /// empty description. OperatorCode stays -1 and the subtotal, session and document numbers
        /// stay 0.
        /// </summary>
        public APICheckSubtotalResponse(APIBaseResponse baseResponse)
            : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = (baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode);
            this.ErrorDescription = (baseResponse == null ? string.Empty : baseResponse.ErrorDescription);
        }
        #endregion CTOR
    }
}
