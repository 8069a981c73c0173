// Stand-in for the fiscal printer, for tests and tries: X and Z reports, statistic reports, cash
// deposit and withdrawal (0x40-0x43, 0x50, 0x51). The reply already holds the operator byte.
using System;
using System.IO;

namespace Stubs
{
    public partial class PrinterStandIn
    {
        bool TryHandleReports(byte cmd, int op, byte[] args, BinaryWriter reply)
        {
            switch (cmd)
            {
                case 0x40:  // X report: bool day open, i16 session
                    NewDocument();
                    reply.Write(DayOpen);
                    reply.Write((short)Session);
                    return true;
                case 0x41:  // Z report, closes the shift: i16 session, i32 document, u32 fiscal sign, cashier
                    int document = NewDocument();
                    DayOpen = false;
                    reply.Write((short)Session);
                    reply.Write(document);
                    reply.Write(0u);
                    Text(reply, "Кассир " + op);
                    return true;
                case 0x42:  // statistic reports: the operator byte alone
                case 0x43:
                    return true;
                case 0x50:  // deposit and withdrawal: the amount is the last 8 bytes; i16 document, i64 cash
                case 0x51:
                    long amount = BitConverter.ToInt64(args, args.Length - 8);
                    if (cmd == 0x51 && amount > Cash) throw new Refusal(0x0103, "Недостаточно наличных");
                    Cash += cmd == 0x50 ? amount : -amount;
                    reply.Write((short)NewDocument());
                    reply.Write(Cash);
                    return true;
            }
            return false;
        }
    }
}
