/*
 * Covers the report, cash and error paths of ProtocolAPI against the shared StandIn: connecting
 * and closing, X and Z reports with session numbering, statistic reports, deposit and withdrawal,
 * and how a printer refusal becomes an error code and a text. When the printer refuses, the error
 * is read through a follow-up request. The text for the current UI culture comes from XML files
 * next to the API assembly, which one test writes and then deletes.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Custom.Fiscal.RUSProtocolAPI;
using Custom.Fiscal.RUSProtocolAPI.BeldaZa;
using Custom.Fiscal.RUSProtocolAPI.Enums;
using Xunit;

namespace Tests
{
    [Collection("StandIn")]
    public class ReportTests
    {
        readonly StandIn standIn;
        readonly ProtocolAPI api;

        public ReportTests(StandIn standIn)
        {
            this.standIn = standIn;
            api = standIn.Connect();
        }

        [Fact]
        public void ConnectAndDisconnect()
        {
            // A second connection is used so that closing it leaves the api shared by the other
            // tests open.
            ProtocolAPI other = standIn.Connect();
            Assert.True(other.Close());
            // After Close, the same object returns connection error 5 instead of sending.
            Assert.Equal(5, other.XReport("0000", false).ErrorCode);
        }

        [Fact]
        public void XReportTellsTheOpenShift()
        {
            APIXReportResponse report = api.XReport("1234", true, true);
            Assert.Equal(0, report.ErrorCode);
            Assert.Equal(2, report.OperatorCode);
            Assert.True(report.IsDayOpen);
            Assert.Equal(standIn.Printer.Session, report.SessionNumber);
            // Bytes 4 to 9 of the request hold the four password digits as ASCII, then 0x00 and
            // 0x48.
            Assert.Equal(new byte[] { 0x31, 0x32, 0x33, 0x34, 0x00, 0x48 }, standIn.Last(0x40).Skip(4).Take(6));
        }

        [Fact]
        public void ZReportClosesTheShiftAndTheNextOpensAnother()
        {
            int session = api.XReport("0000", false).SessionNumber;
            // The Z report answers with the number of the shift it closed, and the next X report
            // sees that number plus one.
            APIZReportResponse z = api.ZReport("0000", true, false, true);
            Assert.Equal(0, z.ErrorCode);
            Assert.Equal(session, z.SessionNumber);
            Assert.Equal(standIn.Printer.DocumentNumber, z.DocumentNumber);
            Assert.Equal("Кассир 1", z.CashierName);
            Assert.Equal(session + 1, api.XReport("0000", false).SessionNumber);
        }

        [Fact]
        public void StatisticReportsSendTheReportCode()
        {
            Assert.Equal(0, api.StatisticReportNoZeroing("0000", StatisticReportEnum.VAT).ErrorCode);
            byte[] sent = standIn.Last(0x42);
            // The report-code block 0x33, 0x00 sits at offset 8 of the request for VAT.
            Assert.Equal(new byte[] { 0x33, 0x00 }, sent.Skip(8).Take(2));
            // A null password fails locally, and Same proves that no new 0x42 request was sent.
            Assert.Equal(3, api.StatisticReportNoZeroing(null, true, StatisticReportEnum.VAT).ErrorCode);
            Assert.Same(sent, standIn.Last(0x42));
            Assert.Equal(0, api.StatisticReportZeroing("0000", StatisticReportEnum.GeneralInfo).ErrorCode);
            Assert.NotNull(standIn.Last(0x43));
        }

        [Fact]
        public void DepositAndWithdrawalMoveTheCashInTheDrawer()
        {
            long cash = api.Deposit("0000", 10000).CashInDrawer;
            APIDWResponse withdrawal = api.Withdrawal("0000", false, false, false, 2500);
            Assert.Equal(0, withdrawal.ErrorCode);
            // The cash in the drawer is read back from the replies, so the difference shows
            // exactly the 2500 withdrawn.
            Assert.Equal(cash - 2500, withdrawal.CashInDrawer);
            Assert.Equal(standIn.Printer.DocumentNumber, withdrawal.ThroughDocumentNumber);
        }

        [Fact]
        public void PrinterRefusalArrivesThroughTheLastErrorFollowUp()
        {
            // With password 9999 the printer refuses, the API follows up with command 0xD7, and
            // the combined error 0x0102 is returned.
            APIXReportResponse report = api.XReport("9999", false);
            Assert.Equal(0x0102, report.ErrorCode);
            Assert.StartsWith("Неверный пароль", report.ErrorDescription);
            // Byte 3 of the follow-up request is its command, 0xD7.
            Assert.Equal(0xD7, standIn.Last(0xD7)[3]);
        }

        [Fact]
        public void RefusalTextsComeFromBothTheLocalizationAndTheErrorDescriptions()
        {
            string dir = Path.GetDirectoryName(typeof(ProtocolAPI).Assembly.Location);
            // Localized files are found by name next to the API assembly, with the culture inside
            // the file name.
            string[] files = { Path.Combine(dir, "Re6Cache.re6.fr-FR.xml"), Path.Combine(dir, "ErrorDescriptions.fr-FR.xml") };
            File.WriteAllText(files[0], "<Texts><String Name='E_INVALID_VALUE'>Valeur invalide</String></Texts>");
            // The entry for command 40h with an empty SubCode supplies the text for the X report's
            // refusal.
            File.WriteAllText(files[1], "<Errors><Command Name='40h'><Error SubCode=''>Mot de passe refusé</Error></Command></Errors>");
            CultureInfo ui = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
                // The description joins the built-in text and the entry from the localized file
                // with a colon.
                Assert.Equal("Неверный пароль: Mot de passe refusé", api.XReport("9999", false).ErrorDescription);
                // Local error 3 resolves through E_INVALID_VALUE in the localization file.
                Assert.Equal("Valeur invalide", GlobalConst.DecodeCodeError("3"));
            }
            finally
            {
                // The culture is restored and the files are deleted in finally, so later tests see
                // the default texts even if an assertion fails.
                Thread.CurrentThread.CurrentUICulture = ui;
                foreach (string file in files) File.Delete(file);
            }
        }
    }
}
