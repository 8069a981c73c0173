// Starts one printer stand-in (stubs/PrinterStandIn) on a free loopback port for the test run.
// A test class joins it with [Collection("StandIn")] and takes StandIn in its constructor; the
// classes of the collection run one after another, so Last() sees their own requests.
using System;
using System.Linq;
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

        public void Dispose() => Printer.Stop();
    }

    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandIn> { }
}
