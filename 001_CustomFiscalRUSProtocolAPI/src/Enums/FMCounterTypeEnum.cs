namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// Fiscat Memory counter type
    /// </summary>
    public enum FMCounterTypeEnum
    {
        /// <summary>
        /// Counter in seed current session
        /// </summary>
        CurrentSession = 0x00,
        /// <summary>
        /// Counter on fiscal memory record mode activation
        /// </summary>
        FnCounter = 0x01
    }
}
