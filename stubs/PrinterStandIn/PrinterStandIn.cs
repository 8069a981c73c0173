// Stand-in for the fiscal printer, for tests and tries: it speaks the printer's wire protocol on
// 127.0.0.1 as the library's parser reads it, and computes every answer from the request and what
// it holds (passwords, shift, document number, cash). Usage: PrinterStandIn.exe PORT [--passwords 0000,1234]
// Core: connections, frames, passwords, errors (0xD7) and the dispatch; each command group sits in
// its own file as a TryHandleXxx method and takes one line in Dispatch below.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
    public partial class PrinterStandIn
    {
        public static readonly Encoding Cp866 = Encoding.GetEncoding(866);

        // What the printer holds. The command files read and change it; Dispatch runs under lock(this).
        public string[] Passwords = { "0000", "1234" };   // operator code = index + 1
        public int Session;            // number of the open (or last closed) shift
        public bool DayOpen;
        public int DocumentNumber;     // number of the last document
        public long Cash;              // cash in the drawer
        public readonly List<byte[]> Received = new List<byte[]>();  // last 100 request frames, lock it to read

        // A command refused: the reply gets Code as its status, and 0xD7 then gives Code and Text.
        public class Refusal : Exception
        {
            public readonly short Code;
            public Refusal(short code, string text) : base(text) { Code = code; }
        }

        // The command groups. A new group: write bool TryHandleXxx(...) in its own file, add one line here.
        bool Dispatch(byte cmd, int op, byte[] args, BinaryWriter reply)
        {
            return TryHandleReports(cmd, op, args, reply)
                || TryHandleReceipts(cmd, op, args, reply)
                || TryHandleFiscalMemory(cmd, op, args, reply)
                || TryHandleParameters(cmd, op, args, reply);
        }

        TcpListener listener;
        readonly List<TcpClient> clients = new List<TcpClient>();

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public static void Main(string[] args)
        {
            var standIn = new PrinterStandIn();
            for (int i = 1; i + 1 < args.Length; i += 2)
                if (args[i] == "--passwords") standIn.Passwords = args[i + 1].Split(',');
            standIn.Start(int.Parse(args[0]));
            Console.WriteLine("printer stand-in on 127.0.0.1:{0}, passwords {1}", standIn.Port, string.Join(",", standIn.Passwords));
            Thread.Sleep(Timeout.Infinite);
        }

        // Port 0 takes a free port; Port tells which.
        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            lock (clients) foreach (var client in clients.ToArray()) client.Close();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    lock (clients) clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception) { }  // the listener was stopped
        }

        // One connection, until the client closes it. The last error is kept per connection.
        void Serve(TcpClient client)
        {
            short lastCode = 0;
            string lastText = "";
            try
            {
                var stream = client.GetStream();
                int b;
                while ((b = stream.ReadByte()) >= 0)
                {
                    if (b != 0x01) continue;
                    var head = ReadFull(stream, 2);
                    int len = head[0] | head[1] << 8;
                    var frame = new byte[] { 0x01, head[0], head[1] }.Concat(ReadFull(stream, len + 1)).ToArray();
                    if (len < 1 || Checksum(frame, 1, len + 2) != frame[len + 3])
                    {
                        Console.WriteLine("bad frame {0} -> NAK", Hex(frame));
                        stream.WriteByte(0x15);
                        continue;
                    }
                    lock (Received) { Received.Add(frame); if (Received.Count > 100) Received.RemoveAt(0); }
                    byte cmd = frame[3];
                    byte[] data = frame.Skip(4).Take(len - 1).ToArray();
                    Console.WriteLine("{0:X2} {1}", cmd, Hex(data));

                    // The password is the first bytes of DATA: the longest accepted one that DATA starts with.
                    string password = Passwords.Where(p => data.Take(p.Length).SequenceEqual(Encoding.ASCII.GetBytes(p)))
                        .OrderByDescending(p => p.Length).FirstOrDefault();
                    int op = password == null ? 0 : Array.IndexOf(Passwords, password) + 1;
                    var payload = new MemoryStream();
                    var reply = new BinaryWriter(payload);
                    reply.Write((byte)op);
                    short status = 0;
                    if (cmd == 0xD7)
                    {
                        reply.Write(lastCode);
                        Fixed(reply, lastText, 40);
                    }
                    else
                    {
                        try
                        {
                            if (password == null) throw new Refusal(0x0102, "Неверный пароль");
                            byte[] args = data.Skip(password.Length).ToArray();
                            lock (this)
                                if (!Dispatch(cmd, op, args, reply)) throw new Refusal(0x0101, "Неизвестная команда");
                            lastCode = 0;
                            lastText = "";
                        }
                        catch (Refusal r)
                        {
                            status = lastCode = r.Code;
                            lastText = r.Message;
                            payload.SetLength(0);
                        }
                    }
                    // An information printout answers in the extended format (FiscalMemory.cs).
                    if (extReply != null) { Console.WriteLine("   ext {0}", Hex(extReply)); stream.Write(extReply, 0, extReply.Length); extReply = null; }
                    else Send(stream, cmd, status, payload.ToArray());
                }
            }
            catch (Exception e) { Console.WriteLine("connection ends: " + e.Message); }
            finally
            {
                lock (clients) clients.Remove(client);
                client.Close();
            }
        }

        // ACK, then 01 | LEN | CMD | STATUS | PAYLOAD | CHK, in one write.
        static void Send(Stream stream, byte cmd, short status, byte[] payload)
        {
            int len = 3 + payload.Length;
            var frame = new List<byte> { 0x06, 0x01, (byte)len, (byte)(len >> 8), cmd, (byte)status, (byte)(status >> 8) };
            frame.AddRange(payload);
            frame.Add(Checksum(frame.ToArray(), 2, frame.Count - 2));
            Console.WriteLine("   status {0:X4} payload {1}", status, Hex(payload));
            stream.Write(frame.ToArray(), 0, frame.Count);
        }

        // Sum of the bytes, high byte XOR low byte.
        static byte Checksum(byte[] bytes, int start, int count)
        {
            int sum = 0;
            for (int i = start; i < start + count; i++) sum += bytes[i];
            return (byte)((sum >> 8) ^ sum);
        }

        static byte[] ReadFull(Stream stream, int count)
        {
            var bytes = new byte[count];
            for (int n = 0, got; n < count; n += got)
                if ((got = stream.Read(bytes, n, count - n)) == 0) throw new EndOfStreamException("closed by the client");
            return bytes;
        }

        static string Hex(byte[] bytes) { return BitConverter.ToString(bytes).Replace('-', ' '); }

        // Every document (X and Z reports, deposits, withdrawals, receipts) takes the next number,
        // opens a shift if none is open and is recorded in the fiscal memory (FiscalMemory.cs).
        public int NewDocument()
        {
            if (!DayOpen) { Session++; DayOpen = true; }
            return Record(++DocumentNumber);
        }

        // i16 byte count, then the CP866 text.
        public static void Text(BinaryWriter reply, string text)
        {
            var bytes = Cp866.GetBytes(text);
            reply.Write((short)bytes.Length);
            reply.Write(bytes);
        }

        // CP866 text in a field of n bytes, NUL-padded.
        public static void Fixed(BinaryWriter reply, string text, int n)
        {
            var bytes = Cp866.GetBytes(text);
            Array.Resize(ref bytes, n);
            reply.Write(bytes);
        }
    }
}
