// Starts one printer stand-in (stubs/PrinterStandIn) on a free loopback port for the test run.
// A test class joins it with [Collection("StandIn")] and takes StandIn in its constructor; the
// classes of the collection run one after another, so Last() sees their own requests.
using System;
using System.Linq;
using Custom.Fiscal.RUSProtocolAPI;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Xunit;

namespace Tests
{
    public class StandIn : IDisposable
    {
        public readonly Stubs.PrinterStandIn Printer = new Stubs.PrinterStandIn();

        public StandIn() { Printer.Start(0); }

        public int Port => Printer.Port;

        // The last request frame received with this command byte: 01 LEN CMD DATA CHK.
        public byte[] Last(byte cmd) { lock (Printer.Received) return Printer.Received.LastOrDefault(f => f[3] == cmd); }

        // A ProtocolAPI with its link open to the stand-in, as a caller opens it.
        public ProtocolAPI Connect()
        {
            ProtocolAPI api = new ProtocolAPI();
            Assert.True(api.Open(ComunicationTypeEnum.Ethernet, Port, "127.0.0.1"));
            return api;
        }

        // DATA after the password "0000" of the last request with this command.
        public byte[] Args(byte cmd) { byte[] f = Last(cmd); return f.Skip(8).Take(f.Length - 9).ToArray(); }

        public void Dispose() => Printer.Stop();
    }

    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandIn> { }
}
