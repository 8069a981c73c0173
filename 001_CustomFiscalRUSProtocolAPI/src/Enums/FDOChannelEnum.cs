namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// Connection channel enum
    /// </summary>
    public enum FDOChannelEnum
    {
        /// <summary>
        /// Wifi connection
        /// </summary>
        Wifi = 0x03,
        /// <summary>
        /// Ethernet connection
        /// </summary>
        Ethernet = 0x05
    }
}
