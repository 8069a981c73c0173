using System;

namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// The values 0 to 2 select which fiscal memory information is requested: status, registration
    /// data or OFD status.
    /// </summary>
    public enum FMInfoEnum
    {
        /// <summary>
        /// Fiscal Memory Status
        /// </summary>
        FMStatus = 0x00,
        /// <summary>
        /// Fiscal Memory Registration Data
        /// </summary>
        Registration = 0x01,
        /// <summary>
        /// OFD status
        /// </summary>
        OFDStatus = 0x02
    }
}
