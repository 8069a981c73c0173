namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// APIB base response
    /// </summary>
    public class APIBaseResponse
    {
        #region CTOR

        /// <summary>
        /// CTOR with error code value
        /// </summary>
        /// <param name="errorCodeValue">Error code value</param>
        public APIBaseResponse(int errorCodeValue)
        {
            // -1 means no operator code has been set. ErrorDescription starts as null.
            this.ErrorCode = errorCodeValue;
            this.OperatorCode = -1;
        }
        #endregion CTOR

        #region Properties

        /// <summary>
        /// Error code
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// Error description
        /// </summary>
        public string ErrorDescription { get; set; }
               
        /// <summary>
        /// Operator Code
        /// </summary>
        public int OperatorCode { get; set; }

        #endregion Properties
    }
}
