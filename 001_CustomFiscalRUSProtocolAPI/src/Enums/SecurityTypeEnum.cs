/*
 * Lists the wireless security modes (open, WEP, WPA/WPA2) by numeric code.
 */
using RJCP.IO.Ports;

namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    public enum SecurityTypeEnum
    {
        Open = 0,

        WEP = 1,

        WPAWPA2 = 2,
    }
}
