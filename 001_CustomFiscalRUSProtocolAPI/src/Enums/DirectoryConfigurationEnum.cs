namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// Connection attemps configuration
    /// </summary>
    public enum DirectoryConfigurationEnum
    {
        /// <summary>
        /// Maximum speed connection
        /// </summary>
        MaximumSpeed = 0,
        /// <summary>
        /// High speed connection
        /// </summary>
        HighSpeed,
        /// <summary>
        /// Low speed connection
        /// </summary>
        LowSpeed,
        /// <summary>
        /// Minimum speed connection
        /// </summary>
        MinimumSpeed
    }
}
