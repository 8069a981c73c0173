namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// Check MK response from server
    /// </summary>
    public class APICheckMKResponse : APIBaseResponse
    {
        #region Public properties

        /// <summary>
        /// Additional error reason
        /// </summary>
        public int AdditionalErrorReason { get; set; }

        /// <summary>
        /// Type of code
        /// </summary>
        public int TypeOfCode_13XX { get; set; }

        /// <summary>
        /// KM code check result
        /// </summary>
        public int KMCheckResult_2106 { get; set; }

        /// <summary>
        /// Planed status OISM result
        /// </summary>
        public int PlanedStatusOISMResult_2109 { get; set; }

        /// <summary>
        /// Response code
        /// </summary>
        public int ResponseCodes_2105 { get; set; }

        /// <summary>
        /// KM code type
        /// </summary>
        public int KMCodeType_2100 { get; set; }

        /// <summary>
        /// KM identificator
        /// </summary>
        public string KMId_2101 { get; set; }

        /// <summary>
        /// KM processing mode
        /// </summary>
        public int KMProcessingMode_2102 { get; set; }

        #endregion Public properties

        #region CTOR

        /// <summary>
        /// CTOR with error code value
        /// </summary>
        /// <param name="errorCodeValue">Error code value</param>
        public APICheckMKResponse(int errorCodeValue)
            : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only ErrorCode and ErrorDescription. A null baseResponse gives code 99 and an
        /// empty description. OperatorCode stays -1, the int fields stay 0, and KMId_2101 stays
        /// null.
        /// </summary>
        public APICheckMKResponse(APIBaseResponse baseResponse)
            : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = (baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode);
            this.ErrorDescription = (baseResponse == null ? string.Empty : baseResponse.ErrorDescription);
        }
        #endregion CTOR
    }
}
