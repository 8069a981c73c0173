// Stand-in for the fiscal printer, for tests and tries: fiscal memory, information printouts, server status, printing (0xC0-0xEF, 0x26, 0xB5-0xB7, 0xDD-0xDF).
// The fiscal memory (FM) holds the fields below, set once, and every document NewDocument numbers (Record):
// the command that made it (the request being served), its shift, the cash it moved (deposit +, withdrawal -,
// else 0) and its time. No OFD is reached here, so no document is ever acknowledged: all count as not sent.
// Dates are YY MM DD hh mm. Raw blocks the library leaves to its caller, as the stand-in lays them out:
//   document by number (CF, E5, E6, EA): u8 command, u8 acknowledged (0), date, u32 number, u16 shift, i64 cash;
//     all zeros for a number not recorded. EB: TLVs (u16 tag, u16 length, value) of the document EA read last.
//   C0 (counter type 0: the last shift, else the whole FM): u16 shift, u32 documents, i64 their cash.
//   C1: u16 receipts, then sale, sale return, purchase, purchase return: u16 receipts, i64 cash. C2 (type n):
//   u32 receipts, i64 cash. C6: u32 documents not sent, then C1's four pairs for the whole FM. C7: u32 documents,
//   u32 their bytes. C4: u16 days from the date sent to the expiry. C8/E9: TLVs of the registration. E8: its date.
//   EF: the FM command sent back as it came.
// Printing commands answer with the operator byte alone. Information printouts (0x04 with one of the
// families below) answer in the extended format: ACK, the CP866 text, 00, 04, then 01 | 02 00 | status 0 | CHK.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Stubs
{
    public partial class PrinterStandIn
    {
        public string FmSerial = "9999078900012345";    // 16 characters
        public string FmVersion = "FN 1.2 v.2.4.01";
        public byte FmType = 1;                          // serial
        public byte Ffd = 4;                             // FFD 1.2, current and possible
        public DateTime FmRegistered = DateTime.Now;
        public DateTime FmExpiry = DateTime.Today.AddYears(3);
        public int FmRegistrations = 1;                  // of 30
        public int FmCapacity = 250000;                  // documents
        public int Fm30DaysKb = 512;

        public class Document { public byte Command; public int Session; public long Amount; public DateTime Time; }
        public readonly Dictionary<int, Document> Documents = new Dictionary<int, Document>();
        long cashRecorded;
        int documentRead;                                // the one EA read last, for EB

        // An extended reply is not framed: Serve has to write it as it is in place of the frame
        // (until it does, the library reads the frame and gets an empty text).
        [ThreadStatic] static byte[] extReply;

        // Called by NewDocument; the request being served is the last one received.
        int Record(int number)
        {
            byte[] request;
            lock (Received) request = Received[Received.Count - 1];
            Documents[number] = new Document { Command = request[3], Session = Session, Amount = Cash - cashRecorded, Time = DateTime.Now };
            cashRecorded = Cash;
            return number;
        }

        bool TryHandleFiscalMemory(byte cmd, int op, byte[] args, BinaryWriter reply)
        {
            var all = Documents.Values;
            switch (cmd)
            {
                case 0xDD:  // icon, barcodes, closing the non-fiscal document, graphic ticket parts
                case 0xDE:
                case 0xDF:
                case 0xB5:
                case 0xB6:
                case 0xB7:
                    return true;
                case 0x26:  // server status: bits 0-2 ask OFD, OISM, ASOKP; none answers here (FFFF)
                    for (int i = 0; i < 3; i++) reply.Write((ushort)((args[0] >> i & 1) * 0xFFFF));
                    reply.Write(new byte[13]);  // 4 last results, timeout, 1206, 1068, last OFD error: nothing held
                    return true;
                case 0xC0:
                    var scope = all.Where(d => args[0] != 0 || d.Session == Session);
                    Block(reply, 354, w => { w.Write((short)Session); w.Write(scope.Count()); w.Write(scope.Sum(d => d.Amount)); });
                    return true;
                case 0xC1:
                    var receipts = all.Where(d => (args[0] != 0 || d.Session == Session) && OperationType(d.Command) != 0);
                    reply.Write((short)receipts.Count());
                    Receipts(reply, receipts);
                    return true;
                case 0xC2:
                    var kind = all.Where(d => (args[0] != 0 || d.Session == Session) && OperationType(d.Command) == args[1]);
                    Block(reply, 86, w => { w.Write(kind.Count()); w.Write(kind.Sum(d => d.Amount)); });
                    return true;
                case 0xC3:
                    reply.Write(new[] { Ffd, Ffd });
                    return true;
                case 0xC4:
                    DateTime from;
                    if (!DateTime.TryParseExact(string.Format("{0:00}{1:00}{2:00}", args[0], args[1], args[2]), "yyMMdd", null, 0, out from))
                        throw new Refusal(0x0106, "Неверная дата");
                    reply.Write((ushort)(FmExpiry - from).Days);
                    return true;
                case 0xC5:
                    reply.Write(FmCapacity - DocumentNumber);
                    reply.Write(Fm30DaysKb);
                    reply.Write((byte)0);  // marking-code resource: nothing held
                    return true;
                case 0xC6:
                    reply.Write(all.Count);
                    Receipts(reply, all);
                    return true;
                case 0xC7:
                    reply.Write(all.Count);
                    reply.Write(all.Count * 21);
                    return true;
                case 0xC8:
                    Registration(reply, 1041);
                    Registration(reply, 1012);
                    return true;
                case 0xC9:  // marking codes: nothing held
                    reply.Write(new byte[8]);
                    return true;
                case 0xCA:
                    reply.Write(new byte[7]);
                    Date(reply, FmRegistered);
                    reply.Write((byte)0);
                    return true;
                case 0xEA:
                    documentRead = BitConverter.ToInt32(args, 0);
                    goto case 0xCF;
                case 0xCF:
                case 0xE5:
                case 0xE6:
                    int number = BitConverter.ToInt32(args, 0);
                    Document document;
                    if (!Documents.TryGetValue(number, out document)) { reply.Write(new byte[21]); return true; }
                    reply.Write(document.Command);
                    reply.Write((byte)0);
                    Date(reply, document.Time);
                    reply.Write(number);
                    reply.Write((short)document.Session);
                    reply.Write(document.Amount);
                    return true;
                case 0xEB:
                    if (!Documents.TryGetValue(documentRead, out document)) return true;
                    Tlv(reply, 1040, BitConverter.GetBytes(documentRead));
                    Tlv(reply, 1038, BitConverter.GetBytes(document.Session));
                    Tlv(reply, 1012, BitConverter.GetBytes(UnixTime(document.Time)));
                    Tlv(reply, 1020, BitConverter.GetBytes(document.Amount));
                    return true;
                case 0xE0:
                    reply.Write(new byte[] { 3, 0, 0, (byte)(DayOpen ? 1 : 0), 0 });  // fiscal mode, nothing open, shift
                    Date(reply, Documents.ContainsKey(DocumentNumber) ? Documents[DocumentNumber].Time : FmRegistered);
                    Fixed(reply, FmSerial, 16);
                    reply.Write(DocumentNumber);
                    return true;
                case 0xE1:
                    Fixed(reply, FmSerial, 16);
                    return true;
                case 0xE2:
                    reply.Write(new[] { (byte)(FmExpiry.Year - 2000), (byte)FmExpiry.Month, (byte)FmExpiry.Day, (byte)(30 - FmRegistrations), (byte)FmRegistrations });
                    return true;
                case 0xE3:
                    Fixed(reply, FmVersion, 16);
                    reply.Write(FmType);
                    return true;
                case 0xE4:  // exchange status, message to read, documents not sent, the first of them
                    int first = Documents.Keys.DefaultIfEmpty().Min();
                    reply.Write((short)0);
                    reply.Write((short)all.Count);
                    reply.Write(first);
                    Date(reply, first == 0 ? FmRegistered : Documents[first].Time);
                    return true;
                case 0xE7:
                    reply.Write((short)all.Count);
                    return true;
                case 0xE8:
                    Block(reply, 48, w => { if (args[0] >= 1 && args[0] <= FmRegistrations) Date(w, FmRegistered); });
                    return true;
                case 0xE9:
                    Registration(reply, args[0] >= 1 && args[0] <= FmRegistrations ? BitConverter.ToUInt16(args, 1) : 0);
                    return true;
                case 0xEC:
                    reply.Write((byte)(DayOpen ? 1 : 0));
                    reply.Write((short)Session);
                    reply.Write((short)DocumentNumber);
                    return true;
                case 0xEF:  // format, retry, log, semaphore, u16 timeout, the FM command
                    reply.Write(args.Skip(6).ToArray());
                    return true;
                case 0x04:
                    string text = Information(args);
                    if (text == null) return false;
                    extReply = new byte[] { 0x06 }.Concat(Cp866.GetBytes(text)).Concat(new byte[] { 0x00, 0x04, 0x01, 0x02, 0x00, 0x00, 0x00, 0x02 }).ToArray();
                    return true;
            }
            return false;
        }

        // The printouts, by family: i16 family, i32 destination (the text is the same for both), then its arguments.
        string Information(byte[] args)
        {
            int family = args[0] | args[1] << 8;
            switch (family)
            {
                case 0x30F:  // FM information: 0 status, 1 registration, 2 OFD exchange
                    switch (BitConverter.ToInt32(args, 6))
                    {
                        case 0: return string.Format("ФН {0}\nСмена {1} {2}\nПоследний ФД {3}", FmSerial, Session, DayOpen ? "открыта" : "закрыта", DocumentNumber);
                        case 1: return string.Format("Регистрация {0} от {1:dd.MM.yy}\nФН {2}\nФФД {3}\nДействует до {4:dd.MM.yy}", FmRegistrations, FmRegistered, FmSerial, Ffd, FmExpiry);
                        case 2: return string.Format("Не передано ФД: {0}\nПервый ФД: {1}", Documents.Count, Documents.Keys.DefaultIfEmpty().Min());
                    }
                    throw new Refusal(0x0107, "Неизвестный документ");
                case 0x2BD:  // ECR information; 0x2C5 without images (the stand-in prints none)
                case 0x2C5:
                    return string.Format("ФН {0} {1}\nСмена {2}, ФД {3}\nНаличные {4}.{5:00}", FmSerial, FmVersion, Session, DocumentNumber, Cash / 100, Math.Abs(Cash % 100));
                case 0x310:  // documents first..last; report type 0 short, 1 full
                case 0x313:  // OFD receipts of documents first..last
                    int first = BitConverter.ToInt32(args, 6), last = BitConverter.ToInt32(args, 10);
                    bool full = family == 0x310 && BitConverter.ToInt32(args, 14) != 0;
                    return string.Join("\n", Documents.Where(d => d.Key >= first && d.Key <= last).OrderBy(d => d.Key).Select(d =>
                        family == 0x313 ? string.Format("ФД {0}: нет квитанции ОФД", d.Key)
                        : string.Format(full ? "ФД {0} {1:dd.MM.yy HH:mm} команда {2:X2} смена {3} сумма {4}" : "ФД {0} {1:dd.MM.yy HH:mm}", d.Key, d.Value.Time, d.Value.Command, d.Value.Session, d.Value.Amount)));
            }
            return null;
        }

        // Operation type of a receipt by its first item's command: 1 sale, 2 sale return, 3 purchase, 4 purchase return.
        static int OperationType(byte command) { return command >= 0x80 && command <= 0x83 ? new[] { 1, 3, 2, 4 }[command - 0x80] : 0; }

        static void Receipts(BinaryWriter w, IEnumerable<Document> documents)
        {
            for (int type = 1; type <= 4; type++)
            {
                w.Write((short)documents.Count(d => OperationType(d.Command) == type));
                w.Write(documents.Where(d => OperationType(d.Command) == type).Sum(d => d.Amount));
            }
        }

        // The registration's TLVs held: 1041 FM number, 1012 time; any other tag has no value.
        void Registration(BinaryWriter w, int tag)
        {
            Tlv(w, (ushort)tag, tag == 1041 ? Cp866.GetBytes(FmSerial) : tag == 1012 ? BitConverter.GetBytes(UnixTime(FmRegistered)) : new byte[0]);
        }

        static void Tlv(BinaryWriter w, ushort tag, byte[] value)
        {
            w.Write(tag);
            w.Write((ushort)value.Length);
            w.Write(value);
        }

        static uint UnixTime(DateTime t) { return (uint)(t - new DateTime(1970, 1, 1)).TotalSeconds; }

        static void Date(BinaryWriter w, DateTime t)
        {
            w.Write(new[] { (byte)(t.Year - 2000), (byte)t.Month, (byte)t.Day, (byte)t.Hour, (byte)t.Minute });
        }

        // A block of the size the parser reads: what write puts, then zeros.
        static void Block(BinaryWriter reply, int size, Action<BinaryWriter> write)
        {
            var block = new MemoryStream();
            write(new BinaryWriter(block));
            block.SetLength(size);
            reply.Write(block.ToArray());
        }
    }
}
