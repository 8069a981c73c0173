// Stand-in for the fiscal printer, for tests and tries: receipts: items, storno, marking codes, closing (0x80-0x85, 0x93), item discount (0x91).
// A receipt opens with its first item as the next document; amounts are in kopecks, quantities in
// thousandths (amount × quantity / 1000 is added to the total). The country code before the
// quantity is taken as three bytes. Bit 39 of the quantity (the library's extended-quantity flag)
// is dropped: the stand-in reads every quantity in thousandths.
using System;
using System.IO;
using System.Linq;

namespace Stubs
{
    public partial class PrinterStandIn
    {
        public string Cashier = "Старший кассир Иванова И.И.";  // the cashier name printed on receipts
        public long Total;              // total of the open receipt
        public int Receipt;             // document number of the open receipt, 0 if none
        public string Qr = "";          // QR text of the last closed receipt
        byte receiptType;               // command byte of the open receipt's first item
        int checkSession, checkNumber;  // receipts of the shift

        bool TryHandleReceipts(byte cmd, int op, byte[] args, BinaryWriter reply)
        {
            switch (cmd)
            {
                // Items (sale, purchase, their returns): flags, flags, way, subject, country(3), quantity(5),
                // amount(8), ...; the reply is the operator byte alone. Flag 0x10 in the second flag byte
                // marks a marking-code check on 0x80 (CheckKM): nothing is registered.
                case 0x80:
                case 0x81:
                case 0x82:
                case 0x83:
                    if ((args[1] & 0x10) != 0) return true;
                    if (Receipt == 0)
                    {
                        Receipt = NewDocument();
                        receiptType = cmd;
                        if (checkSession != Session) { checkSession = Session; checkNumber = 0; }
                        checkNumber++;
                    }
                    Total += BitConverter.ToInt64(args, 12) * (BitConverter.ToInt64(args.Skip(7).Take(5).Concat(new byte[3]).ToArray(), 0) & 0x7FFFFFFFFF) / 1000;
                    return true;
                case 0x84:  // storno: quantity(5), amount(8), ...; i64 subtotal, i16 session, i16 document
                    if (Receipt == 0) throw new Refusal(0x0104, "Чек не открыт");
                    Total -= BitConverter.ToInt64(args, 5) * BitConverter.ToInt64(args.Take(5).Concat(new byte[3]).ToArray(), 0) / 1000;
                    reply.Write(Total);
                    reply.Write((short)Session);
                    reply.Write((short)Receipt);
                    return true;
                case 0x91:  // discount or add-on on an item (none applied here): i64 subtotal, i64 discount, i64 add-on, i16 session, i16 document
                    if (Receipt == 0) throw new Refusal(0x0104, "Чек не открыт");
                    reply.Write(Total);
                    reply.Write(0L);
                    reply.Write(0L);
                    reply.Write((short)Session);
                    reply.Write((short)Receipt);
                    return true;
                case 0x85:  // closing: flags, flags, five payments(8); i64 change, i16 session, i16 check, i32 document, u32 sign, cashier, QR
                    if (Receipt == 0) throw new Refusal(0x0104, "Чек не открыт");
                    long paid = Enumerable.Range(0, 5).Sum(i => BitConverter.ToInt64(args, 2 + 8 * i));
                    if (paid < Total) throw new Refusal(0x0105, "Оплата меньше итога");
                    Qr = string.Format("s={0}.{1:00}&i={2}&n={3}", Total / 100, Total % 100, Receipt, OperationType(receiptType));
                    reply.Write(paid - Total);
                    reply.Write((short)Session);
                    reply.Write((short)checkNumber);
                    reply.Write(Receipt);
                    reply.Write(0u);
                    Text(reply, Cashier);
                    Text(reply, Qr);
                    Total = Receipt = 0;
                    return true;
                case 0x93:  // marking-code check: flags, flags, quantity(5), i16 n, block(n): 33 type len code... or 34 len code...
                    var block = args.Skip(9).Take(BitConverter.ToUInt16(args, 7)).Concat(new byte[3]).ToArray();  // an empty block: no code
                    bool mk = block[0] == 0x33;
                    string code = Cp866.GetString(block.Skip(mk ? 3 : 2).Take(block[mk ? 2 : 1]).ToArray());
                    // 13XX tag of the code: GS1 with separators 1305, a 29-character short code 1306, else 1300
                    ushort tag = (ushort)(code.Contains('\x1d') ? 1305 : code.Length == 29 ? 1306 : 1300);
                    reply.Write((ushort)0);     // additional error reason
                    reply.Write((ushort)0);     // (not read)
                    reply.Write(tag);
                    reply.Write(new byte[3]);   // 2106 check result, 2109 planned status, 2105 answer: no signature is checked here
                    reply.Write(mk ? block[1] : (byte)0);  // 2100 code type as sent
                    Text(reply, code.Split('\x1d')[0]);    // 2101 the code's identifier: up to the first separator
                    if (tag != 1300) reply.Write((byte)0); // 2102 processing mode
                    return true;
            }
            return false;
        }
    }
}
