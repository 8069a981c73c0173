namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// Command result to PC
    /// </summary>
    public class APICommandResultToPC : APIBaseResponse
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
        public APICommandResultToPC(int errorCodeValue)
            : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only ErrorCode and ErrorDescription. A null baseResponse gives code 99 and an
        /// empty description. OperatorCode stays -1 and Value stays null.
        /// </summary>
        public APICommandResultToPC(APIBaseResponse baseResponse)
            : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = (baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode);
            this.ErrorDescription = (baseResponse == null ? string.Empty : baseResponse.ErrorDescription);
        }
        #endregion CTOR
    }
}
