// Stand-in for the fiscal printer, for tests and tries: parameter families and table rows (0x04, 0x05, 0x09, 0x0A).
// DATA after the password: i16 family, [i16 row for 0x09/0x0A], [value for 0x05/0x0A]. A value written is kept
// and read back as written; one never written reads as zeros. A family not held is refused as unsupported (0x0A).
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Stubs
{
    public partial class PrinterStandIn
    {
        // The families held, with the length a family never written reads as: the bytes the library's
        // getter reads (or needs by its length check), else the bytes its setter writes. Family 0x11
        // is not held (SetPrinterParameters then retries as 0x12); every family from 0x2711 (one
        // setting each) is held with 16 bytes, room for an IPv4 address text and its NUL, unless
        // a test takes it away (Unsupported).
        static readonly Dictionary<int, int> ParamLengths = new Dictionary<int, int>
        {
            { 0x10, 16 }, { 0x12, 16 }, { 0x13, 5 }, { 0x14, 13 }, { 0x15, 405 }, { 0x17, 405 }, { 0x399, 909 }, { 0x39B, 909 },
            { 0x1E, 410 }, { 0x24, 256 }, { 0x26, 1 }, { 0x59, 4 }, { 0x287, 4 }, { 0x2A0, 20 }, { 0x38E, 12 },
            { 0x38F, 25 }, { 0x390, 91 }, { 0x3AB, 40 },
            { 0x78, 71 }, { 0x140, 96 }, { 0x208, 54 }, { 0x209, 58 }, { 0x2A1, 4 },  // tables (rows)
        };

        // Values written: key family, or family << 16 | row for a table row.
        public readonly Dictionary<int, byte[]> Params = new Dictionary<int, byte[]>();

        // Families a test takes away: refused as not held, as a model lacking them refuses them.
        public readonly HashSet<int> Unsupported = new HashSet<int>();

        bool TryHandleParameters(byte cmd, int op, byte[] args, BinaryWriter reply)
        {
            if (cmd != 0x04 && cmd != 0x05 && cmd != 0x09 && cmd != 0x0A) return false;
            int family = args[0] | args[1] << 8, head = cmd == 0x09 || cmd == 0x0A ? 4 : 2, length;
            if (family >= 0x2711 && !Unsupported.Contains(family)) length = 16;
            else if (!ParamLengths.TryGetValue(family, out length)) throw new Refusal(0x0A, "Параметр не поддерживается");
            int key = head == 4 ? family << 16 | args[2] | args[3] << 8 : family;
            byte[] value;
            if (cmd == 0x05 || cmd == 0x0A) Params[key] = args.Skip(head).ToArray();
            else reply.Write(Params.TryGetValue(key, out value) ? value : new byte[length]);
            return true;
        }
    }
}
