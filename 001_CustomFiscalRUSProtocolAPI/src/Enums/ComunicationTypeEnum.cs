namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// Comunication type
    /// </summary>
    public enum ComunicationTypeEnum
    {
        /// <summary>
        /// RS232 communication
        /// </summary>
        RS232 = 0,
        /// <summary>
        /// Ethernet communication
        /// </summary>
        Ethernet
    }
}
