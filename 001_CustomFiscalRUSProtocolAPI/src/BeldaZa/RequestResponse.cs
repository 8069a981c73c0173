/*
 * Data holders for device messages, with no logic of their own. A request pairs a one-byte command
 * with a payload that the constructor sets to an empty array rather than null. A response holds a
 * command byte, an integer error code, an object array and a byte array.
 */
using System;

using Custom.Fiscal.RUSProtocolAPI.Multilang;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    // ------------------------------------------------------------------
    public class BeldaZaRequestMessage
    {
        public Byte Command { get; set; } = 0;
        public Byte[] Data { get; set; }

        public BeldaZaRequestMessage(Byte command)
        {
            this.Command = command;
            this.Data = new Byte[0];
        }
    }

    // ------------------------------------------------------------------
    public class BeldaZaResponseMessage
    {
        public Byte CommandEco { get; set; }
        public Int32 ErrorCode { get; set; }

        public Object[] Data { get; set; }
        public Byte[] PrinterData { get; set; }

    }
}
