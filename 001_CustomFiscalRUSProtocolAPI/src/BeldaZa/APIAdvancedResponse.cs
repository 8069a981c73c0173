namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// Base advanced response from server
    /// </summary>
    public class APIAdvancedResponse : APIBaseResponse
    {
        #region Public properties

        /// <summary>
        /// Value
        /// </summary>
        public byte[] Value { get; set; }

        #endregion Public properties

        #region CTOR

        /// <summary>
        /// CTOR with error code value
        /// </summary>
        /// <param name="errorCodeValue">Error code value</param>
        public APIAdvancedResponse(int errorCodeValue)
            : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only ErrorCode and ErrorDescription. A null baseResponse gives code 99 and an
        /// empty description. OperatorCode stays -1 and Value stays null.
        /// </summary>
        public APIAdvancedResponse(APIBaseResponse baseResponse)
            : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = (baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode);
            this.ErrorDescription = (baseResponse == null ? string.Empty : baseResponse.ErrorDescription);
        }
        #endregion CTOR
    }
}
