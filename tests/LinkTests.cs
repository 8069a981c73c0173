/*
 * Checks what ProtocolAPI does when the link is wrong or missing. A password outside the allowed
 * form is refused locally with error 3, and no request reaches StandIn. A command on a link that
 * was never opened, or that was opened to a port with no listener, returns connection error 5 in
 * the response type of the command called.
 */
using System.Net;
using System.Net.Sockets;
using Custom.Fiscal.RUSProtocolAPI;
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Being in the StandIn collection makes xUnit run these tests one at a time against the same
    /// printer state.
    /// </summary>
    [Collection("StandIn")]
    public class LinkTests
    {
        readonly StandIn standIn;

        public LinkTests(StandIn standIn) { this.standIn = standIn; }

        [Fact]
        public void PasswordOutsideTheRuleIsRefusedAndNothingIsSent()
        {
            ProtocolAPI api = standIn.Connect();
            byte[] last = standIn.Last(0x40);
            foreach (string password in new[] { null, "", "1234567", "12-4" })
                Assert.Equal(3, api.XReport(password, false).ErrorCode);
            // Same, not Equal: the stored request must be the very array read before the loop,
            // because any send would have replaced it.
            Assert.Same(last, standIn.Last(0x40));
        }

        [Fact]
        public void CommandOnALinkNeverOpenedGivesTheConnectionErrorInItsOwnType()
        {
            APIDWResponse response = new ProtocolAPI().Deposit("0000", 100);
            Assert.Equal(5, response.ErrorCode);
        }

        [Fact]
        public void NoPrinterListeningEndsInTheConnectionError()
        {
            // Binding to port 0 and stopping at once gives a loopback port that nothing is
            // listening on when Open tries it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            ProtocolAPI api = new ProtocolAPI();
            Assert.False(api.Open(ComunicationTypeEnum.Ethernet, port, "127.0.0.1"));
            APIXReportResponse report = api.XReport("0000", false);
            Assert.Equal(5, report.ErrorCode);
            api.Close();
        }
    }
}
