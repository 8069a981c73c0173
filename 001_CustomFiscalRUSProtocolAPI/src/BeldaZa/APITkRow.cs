/*
 * Holds one row of text, with its layout type and font as plain integers.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    public class APITkRow
    {
        public Int32 LayoutType { get; set; }
        public Int32 Font { get; set; }
        public String Text { get; set; }

        public APITkRow()
        {
        }
    }
}
