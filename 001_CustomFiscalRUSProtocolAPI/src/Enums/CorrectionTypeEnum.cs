namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// Fiscal correction type
    /// </summary>
    public enum CorrectionTypeEnum
    {
        /// <summary>
        /// Indipendent
        /// </summary>
        Indipendent,
        /// <summary>
        /// Prescription
        /// </summary>
        Prescription
    }
}
