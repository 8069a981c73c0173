using RJCP.IO.Ports;

namespace Custom.Fiscal.RUSProtocolAPI.Enums
{
    /// <summary>
    /// Each value is the offset in hours, for example UTC5 = 5 means UTC+5. The names and numbers
    /// match ServerTimeZoneEnum.
    /// </summary>
    public enum TimeZoneUTCEnum
    {
        UTC2 = 2,   // UTC+2
        UTC3 = 3,   // UTC+3
        UTC4 = 4,   // UTC+4
        UTC5 = 5,   // UTC+5
        UTC6 = 6,   // UTC+6
        UTC7 = 7,   // UTC+7
        UTC8 = 8,   // UTC+8
        UTC9 = 9,   // UTC+9
        UTC10 = 10, // UTC+10
        UTC11 = 11, // UTC+11
        UTC12 = 12, // UTC+12
    }
    // Tag per zona orario
    public enum TimeZoneTAGEnum
    {
        ZONE1 = 1,  // зона 1 UTC+2 (для всех видов общения, включая общения с ФН и ЧЗ)
        ZONE2 = 2,  // зона 2 UTC+3 (для всех видов общения, включая общения с ФН и ЧЗ)
        ZONE3 = 3,  // зона 3 UTC+4 (для всех видов общения, включая общения с ФН и ЧЗ)
        ZONE4 = 4,  // зона 4 UTC+5 (для всех видов общения, включая общения с ФН и ЧЗ)
        ZONE5 = 5,  // зона 5 UTC+6 (для всех видов общения, включая общения с ФН и ЧЗ)
        ZONE6 = 6,  // зона 6 UTC+7 (для всех видов общения, включая общения с ФН и ЧЗ)
        ZONE7 = 7,  // зона 7 UTC+8 (для всех видов общения, включая общения с ФН и ЧЗ)
        ZONE8 = 8,  // зона 8 UTC+9 (для всех видов общения, включая общения с ФН и ЧЗ)
        ZONE9 = 9,  // зона 9 UTC+10 (для всех видов общения, включая общения с ФН и ЧЗ)
        ZONE10 = 10, // зона 10 UTC+11 (для всех видов общения, включая общения с ФН и ЧЗ)
        ZONE11 = 11, // зона 11 UTC+12 (для всех видов общения, включая общения с ФН и ЧЗ)
    }
}
