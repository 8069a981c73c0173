namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// Format Fiscal Document version
    /// All data structure change in function of this parameter
    /// </summary>
    public enum FFDVersionEnum
    {
        /// <summary>
        /// FFD version 1.05
        /// </summary>
        FFD105 = 0x02,

        /// <summary>
        /// FFD version 1.10
        /// </summary>
        FFD110 = 0x03,

        /// <summary>
        /// FFD version 1.20
        /// </summary>
        FFD120 = 0x04
    }
}
